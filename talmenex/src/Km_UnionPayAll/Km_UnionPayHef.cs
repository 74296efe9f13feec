/*
 * Runs card-terminal and QR-code payment operations for the point-of-sale program through two
 * native DLLs called via P/Invoke, and reports each outcome as 1 for success, -1 for failure or
 * cancel, and 0 for a pending QR result. Every public operation first stores the caller's
 * Km_UnionPayParm in the shared UnionPayParm field, which carries the result text and card or
 * order number back to the caller. Card operations load port settings from kmjxc.ini and call
 * initTransaction, the communication, timeout, type and field setters, and startTrans in that
 * order, then read getTransResultCode and, on 0, the JSON result string. QR operations load
 * merchant settings and the key file text, build a JSON request, set the key and call one library
 * function, then map its code through getQrScanResultMsg. A pending pay code (-10) or refund code
 * (-11) is returned as 0 from the detail step and passed to Pay_Search_Main with a PayParameter
 * holding the order numbers.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Holds the comm settings and the QR merchant settings in instance fields. The card and QR
    /// paths refill them from the INI file before use, but Pay_Search and Return_Search read the QR
    /// fields without reloading them, so they depend on an earlier Pay_Detail or Return_Detail call
    /// on the same instance.
    /// </summary>
    public class Km_UnionPayHef : Km_UnionPayClass
    {
        /// <summary>
        /// The text after the '*' matches this class's name, and the label before it is the shown
        /// form of the same value.
        /// </summary>
        public static String UnionType = "HEF:工行惠尔丰MIS-POS*Km_UnionPayHef";
        /// <summary>
        /// Set by the constructor and used only by the File.Exists check at the start of each card
        /// operation. The IcbcMis.dll imports below give no path, so the Windows loader resolves
        /// the DLL by its own search order, not through this field.
        /// </summary>
        public static string dllFullPathName = "";
        /// <summary>
        /// Must name the same file as the fixed path in the QR DllImport attributes below;
        /// Pay_Detail and Return_Detail check this path before calling into that library.
        /// </summary>
        public static string apiDllFullPathName = "C:\\IcbcHef\\icbcapiqrpaydll.dll";
        /// <summary>
        /// Built once, when the type is initialized, from the working directory at that moment, so
        /// a later change of working directory does not move the INI file.
        /// </summary>
        public static string IniFileStr = System.IO.Path.Combine(System.Environment.CurrentDirectory, "kmjxc.ini");

        #region 动态库方法
        /// <summary>
        /// The card-terminal calls keep their settings inside the DLL between calls.
        /// initTransaction comes first, then the setters, then startTrans. getTransResultCode and
        /// GetTransResultString are read only after that. StringBuilder arguments are marshalled as
        /// ANSI buffers.
        /// </summary>
        [DllImport("IcbcMis.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]

        public static extern void initTransaction();
        [DllImport("IcbcMis.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]

        public static extern void startTrans();
        [DllImport("IcbcMis.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]

        public static extern void setCommuMode(Int32 mode);
        [DllImport("IcbcMis.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]

        public static extern void setRS232Parameter(Int32 Port, Int32 Baud);
        [DllImport("IcbcMis.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]

        public static extern void setEhernetParameter(StringBuilder HostIp, Int32 HostPort);
        [DllImport("IcbcMis.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]

        public static extern void setTimeout(Int32 timeout);
        [DllImport("IcbcMis.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]

        public static extern void setTransType(Int32 transType);
        [DllImport("IcbcMis.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]

        public static extern void setTransAmount(StringBuilder transAmount);
        [DllImport("IcbcMis.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]

        public static extern void setReferenceNum(StringBuilder ReferenceNum);
        [DllImport("IcbcMis.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]

        public static extern void setCardNo(StringBuilder cardNo);
        [DllImport("IcbcMis.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]

        public static extern void setExpDate(StringBuilder expDate);
        [DllImport("IcbcMis.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]

        public static extern void setTranDate(StringBuilder tranDate);
        [DllImport("IcbcMis.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]

        public static extern void setOrgTranDate(StringBuilder orgTranDate);
        [DllImport("IcbcMis.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]

        public static extern void setMisTraceNo(StringBuilder misTraceNo);
        [DllImport("IcbcMis.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]

        public static extern void setPreInputItem(StringBuilder preInputItem);
        [DllImport("IcbcMis.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]

        public static extern void setFixInputItem(StringBuilder fixInputItem);
        [DllImport("IcbcMis.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]

        public static extern void setOrgTermNo(StringBuilder orgTermNo);
        /// <summary>
        /// 0 means success. The other values the code expects are the negative codes that
        /// getResultMsg turns into text.
        /// </summary>
        [DllImport("IcbcMis.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]

        public static extern Int32 getTransResultCode();
        /// <summary>
        /// Writes the result text into the caller's buffer. Every caller passes a StringBuilder
        /// with capacity 5000 and parses the text as JSON.
        /// </summary>
        [DllImport("IcbcMis.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]

        public static extern Int32 GetTransResultString(StringBuilder pResultString);
        [DllImport("IcbcMis.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]

        public static extern String setBillInfo(StringBuilder billInfo);
        [DllImport("IcbcMis.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]

        public static extern String doHandShake();
        /// <summary>
        /// The serial branch of every card operation calls this variant, with the port and baud
        /// read from the INI file as text and converted to integers.
        /// </summary>
        [DllImport("IcbcMis.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]

        public static extern void setRS232ParameterEx(Int32 Port, Int32 Baud);

        #endregion


        #region dll

        // 设置工行二维码扫码支付私钥
        [DllImport("C:\\IcbcHef\\icbcapiqrpaydll.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern void setCustomPriKey(String priKey);

        // 二维码扫码支付
        [DllImport("C:\\IcbcHef\\icbcapiqrpaydll.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int qrScannedPay(StringBuilder request, StringBuilder response);

        // 二维码扫码支付查询
        [DllImport("C:\\IcbcHef\\icbcapiqrpaydll.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int qrScannedPayQuery(StringBuilder request, StringBuilder response);

        // 二维码扫码退款
        [DllImport("C:\\IcbcHef\\icbcapiqrpaydll.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int qrScannedRefund(StringBuilder request, StringBuilder response);

        // 二维码扫码退款查询
        [DllImport("C:\\IcbcHef\\icbcapiqrpaydll.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int qrScannedRefundQuery(StringBuilder request, StringBuilder response);
        #endregion

        /// <summary>
        /// Every setting this class reads or writes through this reader is in the "UNIONPAY"
        /// section of kmjxc.ini.
        /// </summary>
        Km_IniFile Ini = new Km_IniFile(IniFileStr);

        /// <summary>
        /// "0" selects serial mode, and getTransIniParam rejects any value other than "0" or "1".
        /// In serial mode _PortOrIp must be a numeric port, because it goes through
        /// Convert.ToInt32. In Ethernet mode it is passed through as host text.
        /// </summary>
        String _transMode = ""; // 通讯模式( 0:串口通讯, 1：以太网通讯)
        String _PortOrIp = "";             // 串口号或IP
        /// <summary>
        /// Converted to an integer at call time in both modes. Non-numeric text throws
        /// FormatException inside the operation's try block, and the operation returns -1.
        /// </summary>
        String _BaudOrPort = "";             // 波特率或端口

        /// <summary>
        /// Parallel arrays: the label at an index describes the INI key at the same index.
        /// UnionPay_ParmSet is the only caller, showing all eight settings at once.
        /// </summary>
        private String[] str_nameAll;
        private String[] str_iniAll;

        /// <summary>
        /// The QR-only subset, used by getQrScanPayParam when one of its five keys is empty. The
        /// fifth key holds a file path, not the key text.
        /// </summary>
        private String[] str_name1;
        private String[] str_ini1;

        /// <summary>
        /// Filled by getQrScanPayParam and copied into every QR request as apiversion, appId, mid
        /// and eid.
        /// </summary>
        String _apiversion = "";             // Api版本号
        String _appid = "";             // 商户APPID
        String _mid = "";             // 线下商户编号
        String _eid = "";             // E生活档案编码
        /// <summary>
        /// Holds the full text of the file named by hef_PriKeyPath. It is passed to setCustomPriKey
        /// before each QR library call.
        /// </summary>
        String _PriKey = "";             // 私钥内容

        String _AESKey = "";             // AES密码

        /** *********************************银联函数分界线 ******************************** */

        public Km_UnionPayHef()
        {
            funType = "1,2"; // 1--消费撤销(暂不支持) 2--退货
            // The inherited comm arrays and str_memo feed the settings dialog in getTransIniParam.
            // The three labels line up by index with the keys hef_transMode, hef_PortOrIp and
            // hef_BaudOrPort.
            str_name = new String[] { "通讯模式", "串口号或IP", "波特率或端口" };
            str_ini = new String[] { "hef_transMode", "hef_PortOrIp", "hef_BaudOrPort" };
            str_memo = "1.参数[通讯模式]，如串口模式填0，否则填1；\r\n" +
                       "2.参数[串口号或IP]，如是串口通讯填入串口号，否则填IP； \r\n" +
                       "3.参数[波特率或端口]，如是串口通讯填入波特率，否则填端口号";

            // Index order matters: the dialog pairs "Api版本号" with hef_apiversion, and so on to the
            // key-path label paired with hef_PriKeyPath.
            str_name1 = new String[] {"Api版本号", "appid", "线下商户编号", "E生活档案编号", "商户私钥路径" };
            str_ini1 = new String[] { "hef_apiversion", "hef_appid", "hef_mid", "hef_eid", "hef_PriKeyPath" };

            // The QR keys followed by the comm keys, in the same order as str_ini1 and str_ini.
            str_nameAll = new String[] { "Api版本号", "appid", "线下商户编号", "E生活档案编号", "商户私钥路径", "通讯模式", "串口号或IP", "波特率或端口" };
            str_iniAll = new String[] { "hef_apiversion", "hef_appid", "hef_mid", "hef_eid", "hef_PriKeyPath", "hef_transMode", "hef_PortOrIp", "hef_BaudOrPort" };
            // Writes the static field on every construction, so all instances share the path for
            // the most recent working directory.
            dllFullPathName = Path.Combine(System.Environment.CurrentDirectory, "icbcMis.dll");

        }
                
        // 消费
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            // Shared with the helpers: getTransIniParam hands this object to its dialog, and the
            // result message and card number are written back onto it for the caller.
            UnionPayParm = auo_param;

            String PayChoice, tradingMoney, time;
            String CaptureCardFlag = "";
            // MobilePay is parsed outside any try block, so non-numeric text throws to the caller.
            // For values of 2 or more the pay-way dialog sets CaptureCardFlag. Below 2 the flag
            // stays empty and the card path always runs.
            if (int.Parse( UnionPayParm.MobilePay) >= 2)
            {
                Km_UnionPayway UnionPayway = new Km_UnionPayway( UnionPayParm);
                UnionPayway.ShowDialog();
                CaptureCardFlag = UnionPayway.Returns;
            }

            // A dialog answer containing this text sends the sale to the QR flow with the same
            // parameter object, and the card terminal is never touched.
            if (CaptureCardFlag.Contains("微信支付宝"))
            {
                return Pay_Main(auo_param);
            }

            if (!File.Exists(dllFullPathName))
            {
                UnionPayParm.msg = "未找到动态库文件" + dllFullPathName + "，请检查!";
                return(-1);
            }

            string refmsg = string.Empty;
            // Fills _transMode, _PortOrIp and _BaudOrPort, possibly after a settings dialog. On
            // -1, refmsg already holds the reason shown to the user.
            if (getTransIniParam(ref refmsg) != 1)
            {
                UnionPayParm.msg = "取通讯参数失败:" + refmsg;
                return (-1);
            }
            try
            {

                // Converts the amount to an integer count of hundredths. Convert.ToInt32 rounds
                // instead of truncating, so 12.34, even if held as 1233.9999…, becomes "1234".
                int Int_tradingMoney = Convert.ToInt32(UnionPayParm.SaleMoney * 100); // 金额
                tradingMoney = Int_tradingMoney.ToString();

                // Only the HHmmss part is kept as the trace number. A time of 15:30:45 gives
                // "153045", so two operations started in the same second get the same number.
                time = DateTime.Now.ToString("yyyyMMddHHmmss");
                time = time.Substring(time.Length - 6, 6);  // 末六位

                // Built only for the log line below. The DLL receives the same values through the
                // separate setters.
                PayChoice = CaptureCardFlag + "|" + _transMode + "|" + _PortOrIp + "|" + _BaudOrPort + "|" + tradingMoney + "|" + time;

                Km_Log.WriteLog("Hef.UnionPay_Sale 传入参数: " + PayChoice.ToString());
                StringBuilder PortOrIp = new StringBuilder(_PortOrIp);
                StringBuilder transAmount = new StringBuilder(tradingMoney); // 金额
                StringBuilder misTraceNo = new StringBuilder(time);
                // Resets the DLL's transaction state before this operation's settings are applied.
                // The setters that follow must come before startTrans for the values to be used.
                initTransaction();

                if (_transMode == "0")
                {
                    setCommuMode(0);
                    setRS232ParameterEx(Convert.ToInt32(_PortOrIp), Convert.ToInt32(_BaudOrPort));
                }
                else
                {
                    setCommuMode(1);
                    setEhernetParameter(PortOrIp, Convert.ToInt32(_BaudOrPort));
                }
                // The same value, 180, is passed by every card operation in this class.
                setTimeout(180);
                // The sale path passes type 1, the return path 2, sign-in 5, settle 6, balance 7,
                // and both reprint paths 9.
                setTransType(1);
                setTransAmount(transAmount);
                setMisTraceNo(misTraceNo);
                startTrans();
                Int32 resultCode = getTransResultCode();
                if (resultCode == 0)
                {
                    StringBuilder msg = new StringBuilder(5000);
                    GetTransResultString(msg);
                    String retmsg = msg.ToString();

                    // The JSON is read into HefPayResultInfo. The sale reports its referenceNo,
                    // prefixed with the card-payment label, as CardNo, while the return path
                    // reports traceNo.
                    HefPayResultInfo hefinfo = JsonConvert.DeserializeObject<HefPayResultInfo>(retmsg);

                    UnionPayParm.msg = "消费成功！";
                    UnionPayParm.CardNo = "刷卡支付：" + hefinfo.referenceNo;

                    Km_Log.WriteLog("Hef.UnionPay_Sale 传出参数:" + retmsg.ToString());

                    return 1;
                }
                else
                {
                    // getResultMsg yields "(code)text". A result of -3, for example, becomes
                    // "(-3)" followed by the connection-failure text.
                    UnionPayParm.msg = "消费失败:" + getResultMsg(resultCode);
                    Km_Log.WriteLog(UnionPayParm.msg);

                    return -1;
                }
            }
            catch (Exception ex)
            {
                String msg = "Hef.UnionPay_Sale 返回数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay" ,msg);
                UnionPayParm.msg = "提示:" + msg;
                return (-1);
            }
        }

        // 二维码扫码支付
        public override int Pay_Main(Km_UnionPayParm auo_param)
        {
            UnionPayParm = auo_param;

            // The QR flow is refused below level 2 even when called directly, not only through the
            // pay-way dialog in UnionPay_Sale.
            if (int.Parse(UnionPayParm.MobilePay) < 2)
            {
                UnionPayParm.msg = "独立第三方接口授权请找商务授权站点2！";
                return (-1);
            }

            // Carries the order number and pay type from Pay_Detail into the pending-result
            // handling and the receipt writer.
            PayParameter payparm = new PayParameter();

            // Pay_Detail returns 1 for paid, -1 for failure or cancel, and 0 when the library
            // reports -10. Only 0 reaches Pay_Search_Main, with payparm.OrderNo already set.
            int result = Pay_Detail(payparm);
            if (result == -1 || result == 1)
            {
                if (result == 1)
                {
                    // WritePosPrintFile receives payparm with its PayType set here, because
                    // Pay_Detail sets PayType only on the pending branch.
                    payparm.PayType = NumPayType.Pay;
                    WritePosPrintFile(payparm); // 支付成功打印小票
                }

                return result;
            }

            return Pay_Search_Main(payparm); // 进入线程轮询
        }

        // 二维码扫码支付
        public override int Pay_Detail(PayParameter payparm)
        {
            string OptCode = "";

            //校验支付dll是否存在
            if (!File.Exists(apiDllFullPathName))
            {
                // The checked path is the fixed apiDllFullPathName, and the QR imports load from
                // that same path.
                UnionPayParm.msg = "目录 C:\\IcbcHef 下未找到二维码扫码支付动态库文件icbcapiqrpaydll.dll!";
                return (-1);
            }

            // 取扫码支付参数
            string refmsg = string.Empty;
            // Reloads the merchant fields and reads the key file, so every new QR payment uses the
            // current INI values.
            if (getQrScanPayParam(ref refmsg) != 1)
            {
                UnionPayParm.msg = "取扫码支付参数失败:" + refmsg;
                return (-1);
            }

            // 弹出扫码界面
            Km_UnionPaywayInfo UnionPaywayinfo = new Km_UnionPaywayInfo("N");
            UnionPaywayinfo.ShowDialog();
            // The scan dialog's text is trimmed, and an empty result, including a closed dialog,
            // counts as a cancel.
            OptCode = UnionPaywayinfo.Returns.Trim();
            if (OptCode == "")
            {
                UnionPayParm.msg = "取消扫码消费操作！";
                return (-1);
            }

            // One new number is used as both msg_id and out_trade_no. Pay_Search later sends this
            // out_trade_no back to find the order.
            string out_trade_no = NewPayOrderNo(1);  //产生支付订单流水号

            int Int_tradingMoney = Convert.ToInt32(UnionPayParm.SaleMoney * 100); // 金额
            String tradingMoney = Int_tradingMoney.ToString();

            // Amounts go to the library as a string of hundredths, matching the card path. The
            // attach and sub_app_id fields are always sent empty.
            string request = Json.ToJson(new Dictionary<string, object>
            {
                { "apiversion", _apiversion },
                { "appId", _appid },
                { "mid", _mid },
                { "eid", _eid },
                { "msg_id", out_trade_no },
                { "qrcode", OptCode },
                { "total_amt", tradingMoney },
                { "out_trade_no", out_trade_no },
                { "attach", "" },
                { "sub_app_id", "" }
            });

            StringBuilder response = new StringBuilder(5000);
            StringBuilder strReq = new StringBuilder(request);
            Km_Log.WriteLog("Hef.Pay_Detail 传入参数: " + request);

            // The key is set before every QR library call in this class, including the query and
            // refund calls.
            setCustomPriKey(_PriKey);
            // This call runs before the try block, so an exception raised while loading or calling
            // the library reaches the caller instead of becoming -1.
            int resultCode = qrScannedPay(strReq, response);
            try
            {
                string retmsg = response.ToString();
                // The response is parsed before resultCode is checked. If the buffer holds no
                // JSON, DeserializeObject can return null and the later indexer fails inside the
                // try, giving -1.
                JObject jsonObj = JsonConvert.DeserializeObject<JObject>(retmsg);
                Km_Log.WriteLog("Hef.Pay_Detail 传出参数: " + retmsg);

                if (resultCode == 0)
                {
                    payparm.OrderNo = out_trade_no;

                    UnionPayParm.msg = "消费成功";
                    // The order_id from the response becomes CardNo, and Return_Detail later asks
                    // the user for this same order number.
                    UnionPayParm.CardNo = jsonObj["order_id"].ToString();
                    Km_Log.WriteLog("Hef.Pay_Detail 消费成功！");

                    return 1;
                }
                else if (resultCode == -10)
                {
                    payparm.OrderNo = out_trade_no;
                    payparm.PayType = NumPayType.Pay;

                    return 0;
                }
                else
                {
                    // The response's return_msg is appended after the mapped code text. A response
                    // without that key throws here, and the catch reports a parse error instead.
                    string returnMsg = jsonObj["return_msg"].ToString();
                    UnionPayParm.msg = "交易失败，银联接口返回信息:" + getQrScanResultMsg(resultCode) + " " + returnMsg;
                    Km_Log.WriteLog(UnionPayParm.msg);
                    return (-1);
                }
            }
            catch (Exception ex)
            {
                UnionPayParm.msg = "交易结果解析异常:" + ex.Message;
                Km_Log.WriteLog(UnionPayParm.msg);

                return -1;
            }
        }

        // 查询扫码支付
        public override int Pay_Search(PayParameter payparm)
        {
            // Every query sends a fresh msg_id but the original payment's out_trade_no from
            // payparm.OrderNo, and order_id is left blank.
            string out_trade_no = NewPayOrderNo(1);  //产生支付订单流水号
            string request = Json.ToJson(new Dictionary<string, object>
            {
                { "apiversion", _apiversion },
                { "appId", _appid },
                { "mid", _mid },
                { "eid", _eid },
                { "msg_id", out_trade_no },
                { "out_trade_no", payparm.OrderNo },
                { "order_id", "" }            //  原交易订单号
            });

            string refmsg = string.Empty;
            Km_Log.WriteLog("Hef.Pay_Search 传入参数: " + request);

            StringBuilder response = new StringBuilder(5000);
            StringBuilder strReq = new StringBuilder(request);
            // This method does not call getQrScanPayParam, so _PriKey and the merchant fields must
            // already hold values from an earlier Pay_Detail on this instance.
            setCustomPriKey(_PriKey);
            int resultCode = qrScannedPayQuery(strReq, response);
            try
            {
                refmsg = response.ToString();
                JObject jsonObj = JsonConvert.DeserializeObject<JObject>(refmsg);
                Km_Log.WriteLog("Hef.Pay_Search 传出参数: " + refmsg);

                if (resultCode == 0)
                {
                    UnionPayParm.msg = "消费成功";
                    UnionPayParm.CardNo = jsonObj["order_id"].ToString();
                    Km_Log.WriteLog("Hef.Pay_Search 消费成功！");

                    return 1;
                }
                else if (resultCode == -10)
                {
                    return 0;
                }
                else
                {
                    // Unlike Pay_Detail, only the mapped code text is shown here; the response's
                    // return_msg is not added.
                    UnionPayParm.msg = "交易失败，银联接口返回信息:" + getQrScanResultMsg(resultCode);
                    Km_Log.WriteLog(UnionPayParm.msg);
                    return (-1);
                }
            }
            catch (Exception ex)
            {
                UnionPayParm.msg = "交易结果解析异常:" + ex.Message;
                Km_Log.WriteLog(UnionPayParm.msg);

                return -1;
            }            
        }

        // 退货
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            UnionPayParm = auo_param;

            String OrgSerialNo, PayChoice, tradingMoney, time;
            String orgTranDate = null;

            string CaptureCardFlag = "";
            // The same pay-way choice as in UnionPay_Sale. A level below 2 leaves the flag empty
            // and keeps the return on the card terminal.
            if (int.Parse(UnionPayParm.MobilePay) >= 2)
            {
                Km_UnionPayway UnionPayway = new Km_UnionPayway(UnionPayParm);
                UnionPayway.ShowDialog();
                CaptureCardFlag = UnionPayway.Returns;
            }

            if (CaptureCardFlag.Contains("微信支付宝"))
            {
                return Return_Main(auo_param);
            }

            if (!File.Exists(dllFullPathName))
            {
                UnionPayParm.msg = "未找到动态库文件" + dllFullPathName + "，请检查!";
                return (-1);
            }

            string refmsg = string.Empty;
            if (getTransIniParam(ref refmsg) != 1)
            {
                UnionPayParm.msg = "取通讯参数失败:" + refmsg;
                return (-1);
            }

            // RetType is set before the dialog opens, and the dialog receives UnionPayParm with
            // it.
            UnionPayParm.RetType = "退货";
            // The label tells the dialog to collect a reference number of up to 23 characters and
            // an original date of 8 characters. OrgAuthId is read back as the date.
            Km_UnionRetMemoBankForm_new KmUnionRetMemo = new Km_UnionRetMemoBankForm_new(UnionPayParm, "检索参考号_23/原交易日期(YYYYMMDD)_8");
            KmUnionRetMemo.ShowDialog();
            OrgSerialNo = KmUnionRetMemo.OrgSerialNo;
            orgTranDate = KmUnionRetMemo.OrgAuthId;
            // Only a dialog result of exactly "1" continues. Any other value ends the return with
            // a cancel message.
            if (KmUnionRetMemo.Returns != "1")
            {
                UnionPayParm.msg = "取消刷卡支付退货操作";
                return (-1);
            }
            // Only the length is checked: "20240315" passes, but so would any other 8 characters.
            if (orgTranDate.Length != 8)
            {
                UnionPayParm.msg = "原交易日期格式不正确";
                return (-1);
            }
            String preInputItem = "";
            String fixInputItem = "";
            String reserveItem = "";
            // Right-pads the reference number with spaces to 23 characters, so a 12-character
            // reference gets 11 spaces. The date is already 8 characters long, so its padding adds
            // none.
            preInputItem = OrgSerialNo + new string(' ', (23 - OrgSerialNo.Length));
            fixInputItem = orgTranDate + new string(' ', (8 - orgTranDate.Length));


            try
            {
                int Int_tradingMoney = Convert.ToInt32(UnionPayParm.SaleMoney * 100); // 金额
                tradingMoney = Int_tradingMoney.ToString();

                time = DateTime.Now.ToString("yyyyMMddHHmmss");
                time = time.Substring(time.Length - 6, 6);  // 末六位

                // reserveItem is empty and appears only in this log line. Nothing is passed to the
                // DLL for it.
                PayChoice = CaptureCardFlag + "|" + _transMode + "|" + _PortOrIp + "|" + _BaudOrPort + "|" + tradingMoney + "|" + preInputItem + "|" + fixInputItem + "|" + reserveItem + "|" + time;
                Km_Log.WriteLog("Hef.UnionPay_Return 传入参数: " + PayChoice.ToString());
                
                StringBuilder strPortOrIp = new StringBuilder(_PortOrIp);
                StringBuilder strTransAmount = new StringBuilder(tradingMoney); // 金额
                StringBuilder strMisTraceNo = new StringBuilder(time);
                StringBuilder strOrgTranDate = new StringBuilder(fixInputItem);
                StringBuilder strReferenceNum = new StringBuilder(preInputItem);

                initTransaction();
                if (_transMode == "0")
                {
                    setCommuMode(0);
                    setRS232ParameterEx(Convert.ToInt32(_PortOrIp), Convert.ToInt32(_BaudOrPort));
                }
                else
                {
                    setCommuMode(1);
                    setEhernetParameter(strPortOrIp, Convert.ToInt32(_BaudOrPort));
                }
                setTimeout(180);
                // The return also sends the padded reference number and original date.
                // setTransAmount carries the refund amount in hundredths, worked out the same way
                // as in the sale.
                setTransType(2);
                setTransAmount(strTransAmount);
                setReferenceNum(strReferenceNum);
                setMisTraceNo(strMisTraceNo);
                setOrgTranDate(strOrgTranDate);

                startTrans();
                Int32 resultCode = getTransResultCode();
                if (resultCode == 0)
                {
                    StringBuilder msg = new StringBuilder(5000);
                    GetTransResultString(msg);
                    String retmsg = msg.ToString();

                    HefPayResultInfo hefinfo = JsonConvert.DeserializeObject<HefPayResultInfo>(retmsg);

                    UnionPayParm.msg = "退货成功！";
                    // The refund's traceNo is reported back as CardNo, not the reference number
                    // that the sale reports.
                    UnionPayParm.CardNo = hefinfo.traceNo;

                    Km_Log.WriteLog("Hef.UnionPay_Return 退货成功，传出参数:" + retmsg.ToString());
                    return 1;
                }
                else
                {
                    UnionPayParm.msg = "退货失败:" + getResultMsg(resultCode);
                    Km_Log.WriteLog(UnionPayParm.msg);

                    return -1;
                }
            }
            catch (Exception ex)
            {
                String msg = "Hef.UnionPay_Return 返回数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay" ,msg);
                UnionPayParm.msg = "提示:" + msg;
                return (-1);
            }
        }

        // 二维码扫码支付退款
        public override int Return_Main(Km_UnionPayParm auo_param)
        {
            UnionPayParm = auo_param;

            // The same level check as Pay_Main, so QR refunds are refused below 2.
            if (int.Parse(UnionPayParm.MobilePay) < 2)
            {
                UnionPayParm.msg = "独立第三方接口授权请找商务授权站点2！";
                return (-1);
            }

            PayParameter payparm = new PayParameter();

            // Return_Detail returns 0 for library code -11, with payparm.OrderNo and ext1 set.
            // That is the only case that reaches Pay_Search_Main.
            int result = Return_Detail(payparm);
            if (result == -1 || result == 1)
            {
                if (result == 1)
                {
                    // The pay type is set to Return before the receipt is written, so the receipt
                    // writer can tell a refund from a payment.
                    payparm.PayType = NumPayType.Return;
                    WritePosPrintFile(payparm); // 退款成功打印小票
                }

                return result;
            }

            return Pay_Search_Main(payparm); // 进入线程轮询
        }

        // 二维码扫码支付退款
        public override int Return_Detail(PayParameter payparm)
        {
            //校验支付dll是否存在
            if (!File.Exists(apiDllFullPathName))
            {
                UnionPayParm.msg = "目录 C:\\IcbcHef 下未找到二维码扫码支付动态库文件icbcapiqrpaydll.dll!";
                return (-1);
            }

            // 取扫码支付参数
            string refmsg = string.Empty;
            if (getQrScanPayParam(ref refmsg) != 1)
            {
                UnionPayParm.msg = "取扫码支付参数失败:" + refmsg;
                return (-1);
            }
            
            string orgOrderId = string.Empty;
            string OrgTraceNo = string.Empty;

            UnionPayParm.RetType = "退货";
            // Collects one value, the bank order number of up to 40 characters. Only OrgSerialNo
            // is read back.
            Km_UnionRetMemoBankForm_new KmUnionRetMemo = new Km_UnionRetMemoBankForm_new(UnionPayParm, "银行交易订单号_40");
            KmUnionRetMemo.ShowDialog();
            OrgTraceNo = KmUnionRetMemo.OrgSerialNo;
            if (KmUnionRetMemo.Returns != "1")
            {
                UnionPayParm.msg = "取消扫码支付退货操作";
                return (-1);
            }

            // This must be the order_id that Pay_Detail or Pay_Search reported as CardNo for the
            // original payment.
            orgOrderId = OrgTraceNo;

            // The new number is used as both msg_id and reject_no, and the pending path later
            // queries by that refund number.
            string out_trade_no = NewPayOrderNo(1);  //产生支付订单流水号

            // The refund amount comes from SaleMoney in hundredths, the same way as a payment, and
            // is sent as reject_amt.
            int Int_tradingMoney = Convert.ToInt32(UnionPayParm.SaleMoney * 100); // 金额
            String tradingMoney = Int_tradingMoney.ToString();

            string OperNo = UnionPayParm.OperNo;
            // An empty operator number falls back to "9001", so oper_id is never sent empty.
            if (string.IsNullOrEmpty(OperNo))
            {
                OperNo = "9001";
            }

            // The refund is addressed by order_id, while out_trade_no and cust_id stay blank.
            string request = Json.ToJson(new Dictionary<string, object>
            {
                { "apiversion", _apiversion },
                { "appId", _appid },
                { "mid", _mid },
                { "eid", _eid },
                { "msg_id", out_trade_no },
                { "cust_id", "" },
                { "out_trade_no", "" },
                { "order_id", orgOrderId },
                { "reject_no", out_trade_no },
                { "reject_amt", tradingMoney },
                { "oper_id", OperNo },
                { "attach", "" }
            });

            string repmsg = string.Empty;
            Km_Log.WriteLog("Hef.Return_Detail 传入参数: " + request);

            StringBuilder response = new StringBuilder(5000);
            StringBuilder strReq = new StringBuilder(request);
            setCustomPriKey(_PriKey);
            int resultCode = qrScannedRefund(strReq, response);
            try
            {
                repmsg = response.ToString();
                JObject jsonObj = JsonConvert.DeserializeObject<JObject>(repmsg);
                Km_Log.WriteLog("Hef.Return_Detail 传出参数: " + repmsg);

                if (resultCode == 0)
                {
                    payparm.OrderNo = out_trade_no;
                    // The original order number is reported as CardNo on success.
                    UnionPayParm.CardNo = orgOrderId;

                    UnionPayParm.msg = "退款成功";
                    Km_Log.WriteLog("Hef.Return_Detail 退款成功！");

                    return 1;
                }
                else if (resultCode == -11)
                {
                    payparm.OrderNo = out_trade_no;
                    payparm.ext1 = orgOrderId;
                    payparm.PayType = NumPayType.Return;

                    return 0;
                }
                else
                {
                    string returnMsg = jsonObj["return_msg"].ToString();
                    UnionPayParm.msg = "交易失败，银联接口返回信息:" + getQrScanResultMsg(resultCode) + " " + returnMsg;
                    Km_Log.WriteLog(UnionPayParm.msg);
                    return (-1);
                }
            }
            catch (Exception ex)
            {
                UnionPayParm.msg = "交易结果解析异常:" + ex.Message;
                Km_Log.WriteLog(UnionPayParm.msg);

                return -1;
            }
        }

        // 退款查询
        public override int Return_Search(PayParameter payparm)
        {
            // The request is rebuilt from payparm: ext1 is the original order and OrderNo the
            // refund number saved by Return_Detail.
            string out_trade_no = NewPayOrderNo(1);  //产生支付订单流水号
            string request = Json.ToJson(new Dictionary<string, object>
            {
                { "apiversion", _apiversion },
                { "appId", _appid },
                { "mid", _mid },
                { "eid", _eid },
                { "msg_id", out_trade_no },
                { "cust_id", "" },
                { "out_trade_no", "" },
                { "order_id", payparm.ext1 },  //  原交易订单号
                { "reject_no", payparm.OrderNo }  //  退款编码
            });

            string refmsg = string.Empty;
            Km_Log.WriteLog("Hef.Return_Search 传入参数: " + request);

            StringBuilder response = new StringBuilder(5000);
            StringBuilder strReq = new StringBuilder(request);
            // Like Pay_Search, this relies on merchant fields and key text loaded by an earlier
            // Return_Detail on this instance.
            setCustomPriKey(_PriKey);
            int resultCode = qrScannedRefundQuery(strReq, response);
            try
            {
                refmsg = response.ToString();
                JObject jsonObj = JsonConvert.DeserializeObject<JObject>(refmsg);
                Km_Log.WriteLog("Hef.Return_Search 传出参数: " + refmsg);

                if (resultCode == 0)
                {
                    payparm.OrderNo = payparm.OrderNo;
                    // On success the original order number from ext1 is reported as CardNo, the
                    // same value Return_Detail reports.
                    UnionPayParm.CardNo = payparm.ext1;

                    UnionPayParm.msg = "退款成功";
                    Km_Log.WriteLog("Hef.Return_Search 退款成功！");

                    return 1;
                }
                else if (resultCode == -11)
                {
                    return 0;                    
                }
                else
                {
                    // Only the mapped code text is reported; the response's return_msg is not
                    // included.
                    UnionPayParm.msg = "交易失败，银联接口返回信息:" + getQrScanResultMsg(resultCode);
                    Km_Log.WriteLog(UnionPayParm.msg);

                    return (-1);
                }
            }
            catch (Exception ex)
            {
                UnionPayParm.msg = "交易结果解析异常:" + ex.Message;
                Km_Log.WriteLog(UnionPayParm.msg);

                return -1;
            }
        }

        // 签到
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            // Sign-in runs without any dialog unless the comm settings are missing. It sends only
            // the trace number besides the comm settings.
            UnionPayParm = auo_param;

            String time,PayChoice;
            
            if (!File.Exists(dllFullPathName))
            {
                UnionPayParm.msg = "未找到动态库文件" + dllFullPathName + "，请检查!";
                return (-1);
            }

            string refmsg = string.Empty;
            if (getTransIniParam(ref refmsg) != 1)
            {
                UnionPayParm.msg = "取通讯参数失败:" + refmsg;
                return (-1);
            }

            try
            {
                time = DateTime.Now.ToString("yyyyMMddHHmmss");
                time = time.Substring(time.Length - 6, 6);  // 末六位

                // Only logged. The port and baud values reach the DLL through the setters below.
                PayChoice = _transMode + "|" + _PortOrIp + "|" + _BaudOrPort + "|" + time;

                Km_Log.WriteLog("Hef.UnionPay_Signin 传入参数: " + PayChoice.ToString());
                
                StringBuilder strPortOrIp = new StringBuilder(_PortOrIp);
                StringBuilder strMisTraceNo = new StringBuilder(time);

                initTransaction();
                if (_transMode == "0")
                {
                    setCommuMode(0);
                    setRS232ParameterEx(Convert.ToInt32(_PortOrIp), Convert.ToInt32(_BaudOrPort));
                }
                else
                {
                    setCommuMode(1);
                    setEhernetParameter(strPortOrIp, Convert.ToInt32(_BaudOrPort));
                }
                setTimeout(180);
                // Sign-in passes transaction type 5 and no amount or reference number.
                setTransType(5);
                setMisTraceNo(strMisTraceNo);
                startTrans();
                Int32 resultCode = getTransResultCode();
                if (resultCode == 0)
                {
                    StringBuilder msg = new StringBuilder(5000);
                    GetTransResultString(msg);
                    String retmsg = msg.ToString();

                    // The parsed object is not read further, but the parse still runs. Text that
                    // is not valid JSON throws, and the method returns -1 even though the DLL
                    // reported 0.
                    HefPayResultInfo hefinfo = JsonConvert.DeserializeObject<HefPayResultInfo>(retmsg);

                    UnionPayParm.msg = "签到成功！";

                    Km_Log.WriteLog("Hef.UnionPay_Signin 传出参数:" + retmsg.ToString());

                    return 1;
                }
                else
                {
                    UnionPayParm.msg = "签到失败:" + getResultMsg(resultCode);
                    Km_Log.WriteLog(UnionPayParm.msg);

                    return -1;
                }
            }
            catch (Exception ex)
            {
                String msg = "Hef.UnionPay_Signin 返回数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay" ,msg);
                UnionPayParm.msg = "提示:" + msg;
                return (-1);
            }
        }

        // 结算
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            // Settlement follows the same steps as sign-in, with only the transaction type
            // changed.
            UnionPayParm = auo_param;

            String time,PayChoice;
            
            if (!File.Exists(dllFullPathName))
            {
                UnionPayParm.msg = "未找到动态库文件" + dllFullPathName + "，请检查!";
                return (-1);
            }

            string refmsg = string.Empty;
            if (getTransIniParam(ref refmsg) != 1)
            {
                UnionPayParm.msg = "取通讯参数失败:" + refmsg;
                return (-1);
            }

            try
            {
                time = DateTime.Now.ToString("yyyyMMddHHmmss");
                time = time.Substring(time.Length - 6, 6);  // 末六位

                PayChoice = _transMode + "|" + _PortOrIp + "|" + _BaudOrPort + "|" + time;

                Km_Log.WriteLog("Hef.UnionPay_Settle 传入参数: " + PayChoice.ToString());
                
                StringBuilder strPortOrIp = new StringBuilder(_PortOrIp);
                StringBuilder strMisTraceNo = new StringBuilder(time);

                initTransaction();
                if (_transMode == "0")
                {
                    setCommuMode(0);
                    setRS232ParameterEx(Convert.ToInt32(_PortOrIp), Convert.ToInt32(_BaudOrPort));
                }
                else
                {
                    setCommuMode(1);
                    setEhernetParameter(strPortOrIp, Convert.ToInt32(_BaudOrPort));
                }
                setTimeout(180);
                // Settlement passes type 6 with only a trace number.
                setTransType(6);
                setMisTraceNo(strMisTraceNo);
                startTrans();
                Int32 resultCode = getTransResultCode();
                if (resultCode == 0)
                {
                    StringBuilder msg = new StringBuilder(5000);
                    GetTransResultString(msg);
                    String retmsg = msg.ToString();

                    HefPayResultInfo hefinfo = JsonConvert.DeserializeObject<HefPayResultInfo>(retmsg);

                    UnionPayParm.msg = "结算成功！";

                    Km_Log.WriteLog("Hef.UnionPay_Settle 传出参数:" + retmsg.ToString());

                    return 1;
                }
                else
                {
                    UnionPayParm.msg = "结算失败:" + getResultMsg(resultCode);
                    Km_Log.WriteLog(UnionPayParm.msg);

                    return -1;
                }
            }
            catch (Exception ex)
            {
                String msg = "Hef.UnionPay_Settle 返回数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay" ,msg);
                UnionPayParm.msg = "提示:" + msg;
                return (-1);
            }
        }

        // 查余额
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            // The balance query follows the same steps. Only a success or failure message comes
            // back, and no balance value is copied into UnionPayParm.
            UnionPayParm = auo_param;

            String time,PayChoice;
            
            if (!File.Exists(dllFullPathName))
            {
                UnionPayParm.msg = "未找到动态库文件" + dllFullPathName + "，请检查!";
                return (-1);
            }

            string refmsg = string.Empty;
            if (getTransIniParam(ref refmsg) != 1)
            {
                UnionPayParm.msg = "取通讯参数失败:" + refmsg;
                return (-1);
            }

            try
            {
                time = DateTime.Now.ToString("yyyyMMddHHmmss");
                time = time.Substring(time.Length - 6, 6);  // 末六位

                PayChoice = _transMode + "|" + _PortOrIp + "|" + _BaudOrPort + "|" + time;

                Km_Log.WriteLog("Hef.UnionPay_Balance 传入参数: " + PayChoice.ToString());
                
                StringBuilder strPortOrIp = new StringBuilder(_PortOrIp);
                StringBuilder strMisTraceNo = new StringBuilder(time);

                initTransaction();
                if (_transMode == "0")
                {
                    setCommuMode(0);
                    setRS232ParameterEx(Convert.ToInt32(_PortOrIp), Convert.ToInt32(_BaudOrPort));
                }
                else
                {
                    setCommuMode(1);
                    setEhernetParameter(strPortOrIp, Convert.ToInt32(_BaudOrPort));
                }
                setTimeout(180);
                // The balance query passes type 7 with only a trace number.
                setTransType(7);
                setMisTraceNo(strMisTraceNo);
                startTrans();
                Int32 resultCode = getTransResultCode();
                if (resultCode == 0)
                {
                    StringBuilder msg = new StringBuilder(5000);
                    GetTransResultString(msg);
                    String retmsg = msg.ToString();

                    HefPayResultInfo hefinfo = JsonConvert.DeserializeObject<HefPayResultInfo>(retmsg);

                    UnionPayParm.msg = "查余额成功！";

                    Km_Log.WriteLog("Hef.UnionPay_Balance 传出参数:" + retmsg.ToString());

                    return 1;
                }
                else
                {
                    UnionPayParm.msg = "查余额失败:" + getResultMsg(resultCode);
                    Km_Log.WriteLog(UnionPayParm.msg);

                    return -1;
                }
            }
            catch (Exception ex)
            {
                String msg = "Hef.UnionPay_Balance 返回数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay" ,msg);
                UnionPayParm.msg = "提示:" + msg;
                return (-1);
            }
        }

        // 重打印
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            // Reprints without asking for a reference number. Compare UnionPay_Reprint_Anyone,
            // which uses the same type with a reference number.
            UnionPayParm = auo_param;

            String time,PayChoice;
            
            if (!File.Exists(dllFullPathName))
            {
                UnionPayParm.msg = "未找到动态库文件" + dllFullPathName + "，请检查!";
                return (-1);
            }

            string refmsg = string.Empty;
            if (getTransIniParam(ref refmsg) != 1)
            {
                UnionPayParm.msg = "取通讯参数失败:" + refmsg;
                return (-1);
            }

            try
            {
                time = DateTime.Now.ToString("yyyyMMddHHmmss");
                time = time.Substring(time.Length - 6, 6);  // 末六位

                PayChoice = _transMode + "|" + _PortOrIp + "|" + _BaudOrPort + "|" + time;

                Km_Log.WriteLog("Hef.UnionPay_Reprint 传入参数: " + PayChoice.ToString());
                
                StringBuilder strPortOrIp = new StringBuilder(_PortOrIp);
                StringBuilder strMisTraceNo = new StringBuilder(time);

                initTransaction();
                if (_transMode == "0")
                {
                    setCommuMode(0);
                    setRS232ParameterEx(Convert.ToInt32(_PortOrIp), Convert.ToInt32(_BaudOrPort));
                }
                else
                {
                    setCommuMode(1);
                    setEhernetParameter(strPortOrIp, Convert.ToInt32(_BaudOrPort));
                }
                setTimeout(180);
                // Type 9 is passed without setReferenceNum here, the only difference from the
                // reprint-by-reference path.
                setTransType(9);
                setMisTraceNo(strMisTraceNo);
                startTrans();
                Int32 resultCode = getTransResultCode();
                if (resultCode == 0)
                {
                    StringBuilder msg = new StringBuilder(5000);
                    GetTransResultString(msg);
                    String retmsg = msg.ToString();

                    HefPayResultInfo hefinfo = JsonConvert.DeserializeObject<HefPayResultInfo>(retmsg);

                    UnionPayParm.msg = "重打印成功！";

                    Km_Log.WriteLog("Hef.UnionPay_Reprint 传出参数:" + retmsg.ToString());

                    return 1;
                }
                else
                {
                    UnionPayParm.msg = "重打印失败:" + getResultMsg(resultCode);
                    Km_Log.WriteLog(UnionPayParm.msg);

                    return -1;
                }
            }
            catch (Exception ex)
            {
                String msg = "Hef.UnionPay_Reprint 返回数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay" ,msg);
                UnionPayParm.msg = "提示:" + msg;
                return (-1);
            }
        }

        /** 补打印任意凭条
         * 按检索参考号补打印对应交易的凭条
         */
        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            UnionPayParm = auo_param;

            String time,PayChoice;
            String OrgSerialNo = "";

            if (!File.Exists(dllFullPathName))
            {
                UnionPayParm.msg = "未找到动态库文件" + dllFullPathName + "，请检查!";
                return (-1);
            }

            // RetType is set only for the dialog and cleared right after it closes, so later code
            // sees it empty.
            UnionPayParm.RetType = "重打印";
            // Asks for the reference number before the comm settings are loaded, the reverse of
            // the order in UnionPay_Return.
            Km_UnionRetMemoBankForm_new KmUnionRetMemo = new Km_UnionRetMemoBankForm_new(UnionPayParm, "检索参数号_23/");
            KmUnionRetMemo.ShowDialog();
            UnionPayParm.RetType = "";
            // Here an empty Returns is treated as a cancel; UnionPay_Return instead requires "1".
            if (KmUnionRetMemo.Returns == "")
            {
                UnionPayParm.msg = "取消银联重打印操作";
                return (-1);
            }
            OrgSerialNo = KmUnionRetMemo.OrgSerialNo;

            
            string refmsg = string.Empty;
            if (getTransIniParam(ref refmsg) != 1)
            {
                UnionPayParm.msg = "取通讯参数失败:" + refmsg;
                return (-1);
            }

            try
            {
                time = DateTime.Now.ToString("yyyyMMddHHmmss");
                time = time.Substring(time.Length - 6, 6);  // 末六位

                PayChoice = _transMode + "|" + _PortOrIp + "|" + _BaudOrPort + "|" + OrgSerialNo + "|" + time;

                Km_Log.WriteLog("Hef.UnionPay_Reprint_Anyone 传入参数: " + PayChoice.ToString());
                
                StringBuilder strPortOrIp = new StringBuilder(_PortOrIp);
                StringBuilder strMisTraceNo = new StringBuilder(time);
                // Passed as entered, without the 23-character padding the return path applies.
                StringBuilder strReferenceNum = new StringBuilder(OrgSerialNo);

                initTransaction();
                if (_transMode == "0")
                {
                    setCommuMode(0);
                    setRS232ParameterEx(Convert.ToInt32(_PortOrIp), Convert.ToInt32(_BaudOrPort));
                }
                else
                {
                    setCommuMode(1);
                    setEhernetParameter(strPortOrIp, Convert.ToInt32(_BaudOrPort));
                }
                setTimeout(180);
                // The same type as UnionPay_Reprint, with setReferenceNum added so the DLL gets
                // the chosen reference.
                setTransType(9);
                setReferenceNum(strReferenceNum);
                setMisTraceNo(strMisTraceNo);
                startTrans();
                Int32 resultCode = getTransResultCode();
                if (resultCode == 0)
                {
                    StringBuilder msg = new StringBuilder(5000);
                    GetTransResultString(msg);
                    String retmsg = msg.ToString();

                    HefPayResultInfo hefinfo = JsonConvert.DeserializeObject<HefPayResultInfo>(retmsg);

                    UnionPayParm.msg = "重打印成功！";

                    Km_Log.WriteLog("Hef.UnionPay_Reprint_Anyone 传出参数:" + retmsg.ToString());

                    return 1;
                }
                else
                {
                    UnionPayParm.msg = "重打印失败:" + getResultMsg(resultCode);
                    Km_Log.WriteLog(UnionPayParm.msg);

                    return -1;
                }
            }
            catch (Exception ex)
            {
                String msg = "Hef.UnionPay_Reprint 返回数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay" ,msg);
                UnionPayParm.msg = "提示:" + msg;
                return (-1);
            }
        }

        /// <summary>
        /// Returns 1 when all three comm values are present and the mode is "0" or "1". Otherwise
        /// it returns -1 with refmsg set. A missing value opens the settings dialog once, then the
        /// INI file is read again.
        /// </summary>
        public int getTransIniParam(ref string refmsg)
        {
            _transMode = Ini.ReadString("UNIONPAY", "hef_transMode", "0");
            _PortOrIp = Ini.ReadString("UNIONPAY", "hef_PortOrIp", "");
            _BaudOrPort = Ini.ReadString("UNIONPAY", "hef_BaudOrPort", "");

            if (string.IsNullOrEmpty(_transMode) || string.IsNullOrEmpty(_PortOrIp) || string.IsNullOrEmpty(_BaudOrPort))
            {
                // The dialog saves the entered values to IniFileStr under the keys in str_ini.
                // Success is detected only by the fixed phrase in its ReTurn text.
                Km_UnionPayMsgInfo KmUnionPayMsgInfo = new Km_UnionPayMsgInfo(UnionPayParm, IniFileStr, str_name, str_ini, str_memo);
                KmUnionPayMsgInfo.ShowDialog();
                if (KmUnionPayMsgInfo.ReTurn.Contains("参数保存成功，请继续交易") == false)
                {
                    refmsg = KmUnionPayMsgInfo.ReTurn;
                    return (-1);
                }

                // Read again because the dialog wrote to the file, not to these fields.
                _transMode = Ini.ReadString("UNIONPAY", "hef_transMode", "0");
                _PortOrIp = Ini.ReadString("UNIONPAY", "hef_PortOrIp", "");
                _BaudOrPort = Ini.ReadString("UNIONPAY", "hef_BaudOrPort", "");

                if (string.IsNullOrEmpty(_transMode) || string.IsNullOrEmpty(_PortOrIp) || string.IsNullOrEmpty(_BaudOrPort))
                {
                    refmsg = "通讯参数设置不正确！";
                    return (-1);
                }
            }

            // Applies whether or not the dialog was shown, so a saved mode such as "2" is rejected
            // here.
            if (_transMode != "0" && _transMode != "1")
            {
                refmsg = "通讯模式必须为0或1（0-串口模式；1-以太网模式），请检查通讯参数设置！";
                return (-1);
            }

            return 1;
        }

        /// <summary>
        /// Returns 1 after loading the four merchant values and reading the key file into _PriKey.
        /// Otherwise it returns -1 with refmsg set. A missing value opens the five-field dialog
        /// once.
        /// </summary>
        public int getQrScanPayParam(ref string refmsg)
        {
            string _PriKeyPath = string.Empty;
            _apiversion = Ini.ReadString("UNIONPAY", "hef_apiversion", "");
            _appid = Ini.ReadString("UNIONPAY", "hef_appid", "");
            _mid = Ini.ReadString("UNIONPAY", "hef_mid", "");
            _eid = Ini.ReadString("UNIONPAY", "hef_eid", "");
            _PriKeyPath = Ini.ReadString("UNIONPAY", "hef_PriKeyPath", "");

            if (string.IsNullOrEmpty(_apiversion) || string.IsNullOrEmpty(_appid) || string.IsNullOrEmpty(_mid) 
                || string.IsNullOrEmpty(_eid) || string.IsNullOrEmpty(_PriKeyPath))
            {
                Km_UnionPayMsgInfo KmUnionPayMsgInfo = new Km_UnionPayMsgInfo(UnionPayParm, IniFileStr, str_name1, str_ini1, "");
                KmUnionPayMsgInfo.ShowDialog();
                if (KmUnionPayMsgInfo.ReTurn.Contains("参数保存成功，请继续交易") == false)
                {
                    refmsg = KmUnionPayMsgInfo.ReTurn;
                    return (-1);
                }

                _apiversion = Ini.ReadString("UNIONPAY", "hef_apiversion", "");
                _appid = Ini.ReadString("UNIONPAY", "hef_appid", "");
                _mid = Ini.ReadString("UNIONPAY", "hef_mid", "");
                _eid = Ini.ReadString("UNIONPAY", "hef_eid", "");
                _PriKeyPath = Ini.ReadString("UNIONPAY", "hef_PriKeyPath", "");

                if (string.IsNullOrEmpty(_apiversion) || string.IsNullOrEmpty(_appid) || string.IsNullOrEmpty(_mid)
                    || string.IsNullOrEmpty(_eid) || string.IsNullOrEmpty(_PriKeyPath))
                {
                    refmsg = "二维码扫码支付参数设置不正确！";
                    return (-1);
                }
            }

            // Checked after any dialog, so a saved path to a missing file still fails here and
            // tells the user where the file is expected.
            if (!File.Exists(_PriKeyPath))
            {
                refmsg = "请将私钥文件放到此目录下 :" + _PriKeyPath + "!";
                return (-1);
            }

            // The whole file is read as text and kept as is. The library receives exactly this
            // content through setCustomPriKey.
            _PriKey = File.ReadAllText(_PriKeyPath);

            return 1;
        }

        // unipw参数设置
        public override int UnionPay_ParmSet(Km_UnionPayParm auo_param)
        {
            // Shows all eight settings, QR then comm, and returns 1 whatever the dialog result.
            Km_UnionPayMsgInfo KmUnionPayMsgInfo = new Km_UnionPayMsgInfo(auo_param, IniFileStr, str_nameAll, str_iniAll, "");
            KmUnionPayMsgInfo.ShowDialog();

            return 1;
        }

        // 显示错误代码方法
        public String getResultMsg(Int64 resultCode)
        {
            string resultMsg = string.Empty;
            switch (resultCode)
            {
                case 0:
                    resultMsg = "交易成功";
                    break;
                case -1:
                    resultMsg = "交易失败";
                    break;
                case -2:
                    resultMsg = "入参数据解析错";
                    break;
                case -3:
                    resultMsg = "打开通讯串口或者连接主机失败";
                    break;
                case -4:
                    resultMsg = "发送数据失败";
                    break;
                case -5:
                    resultMsg = "接收数据失败";
                    break;
                case -6:
                    resultMsg = "握手失败";
                    break;
                case -7:
                    resultMsg = "解析交易数据失败";
                    break;
                case -8:
                    resultMsg = "请授杈后再做交易";
                    break;
                default:
                    resultMsg = "未知的交易结果";
                    break;
            }
            // Prefixes the numeric code in brackets, so -5 becomes "(-5)" followed by its text,
            // and an unlisted 7 becomes "(7)" followed by the default text.
            resultMsg = "(" + resultCode.ToString() + ")" + resultMsg;
            return resultMsg;
        }

        // 显示错误代码方法
        public String getQrScanResultMsg(int resultCode)
        {
            string resultMsg = string.Empty;
            switch (resultCode)
            {
                case 0:
                    resultMsg = "成功";
                    break;
                case -1:
                    resultMsg = "失败";
                    break;
                case -2:
                    resultMsg = "json数据解析失败";
                    break;
                case -3:
                    resultMsg = "签名数据失败";
                    break;
                case -4:
                    resultMsg = "下单失败";
                    break;
                case -5:
                    resultMsg = "支付失败";
                    break;
                case -6:
                    resultMsg = "原交易己撤销";
                    break;
                case -7:
                    resultMsg = "已全额退款";
                    break;
                case -8:
                    resultMsg = "已部分退款";
                    break;
                case -9:
                    resultMsg = "未授权注册";
                    break;
                case -10:
                    resultMsg = "支付中请稍后查询";
                    break;
                case -11:
                    resultMsg = "退款中请稍后查询";
                    break;
                case -12:
                    resultMsg = "保存文件失败";
                    break;
                case -13:
                    resultMsg = "读取文件失败";
                    break;
                case -14:
                    resultMsg = "私钥文件格式校验失败";
                    break;
                case -20:
                    resultMsg = "通信失败";
                    break;
                case -21:
                    resultMsg = "dns解析失败";
                    break;
                case -22:
                    resultMsg = "主机IP地址格式错误";
                    break;
                case -23:
                    resultMsg = "主机连接失败";
                    break;
                case -24:
                    resultMsg = "主机SSL连接失败";
                    break;
                case -25:
                    resultMsg = "发送数据失败";
                    break;
                case -26:
                    resultMsg = "接收数据超时";
                    break;
                case -27:
                    resultMsg = "接收失败";
                    break;
                case -50:
                    resultMsg = "入参APPID为空";
                    break;
                case -51:
                    resultMsg = "入参线下商户编号为空";
                    break;
                case -52:
                    resultMsg = "入参E生活档案编号为空";
                    break;
                case -53:
                    resultMsg = "入参消息唯一编号为空";
                    break;
                case -54:
                    resultMsg = "入参付款码为空";
                    break;
                case -55:
                    resultMsg = "入参商户订单号(商户交易系统中唯一)为空";
                    break;
                case -56:
                    resultMsg = "入参订单金额不能为空";
                    break;
                case -57:
                    resultMsg = "入参请求发送数据格式错";
                    break;
                case -58:
                    resultMsg = "入参退款编码为空";
                    break;
                case -59:
                    resultMsg = "入参操作员编号不能为空";
                    break;
                case -60:
                    resultMsg = "入参商户私钥为空";
                    break;
                case -61:
                    resultMsg = "入参商户私钥格式错误";
                    break;
                case -70:
                    resultMsg = "接收数据为空";
                    break;
                case -71:
                    resultMsg = "接收数据json解析失败";
                    break;
                case -72:
                    resultMsg = "接收数据无正文数据";
                    break;
                case -73:
                    resultMsg = "接收数据无签名数据";
                    break;
                case -74:
                    resultMsg = "接收数据返回码为空";
                    break;
                case -75:
                    resultMsg = "接收数据支付状态码为空";
                    break;
                case -76:
                    resultMsg = "接收数据消息类型为空";
                    break;
                case -77:
                    resultMsg = "接收数据消息类型不匹配";
                    break;
                case -78:
                    resultMsg = "接收数据商户流水号不匹配";
                    break;
                default:
                    resultMsg = "其他错误";
                    break;
            }
            // Uses the same "(code)text" form as getResultMsg, so -23 becomes "(-23)" followed by
            // its connection-failure text.
            resultMsg = "(" + resultCode.ToString() + ")" + resultMsg;
            return resultMsg;
        }
    }
}

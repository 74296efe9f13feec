/*
 * Runs sales and refunds through two payment back ends, one per class, each returning 1 on success
 * and -1 on failure with a message left on the shared parameter object. Km_UnionPayft calls a
 * native library through P/Invoke: it checks that the DLL is present and the site is licensed,
 * initialises the library once per instance, makes the call, then writes a receipt file.
 * Km_UnionPayfy talks to an HTTPS gateway. It builds a sorted, RSA-signed XML request, URL-encodes
 * it as GBK and posts it. It checks the signature on the reply, and a reply still in progress
 * returns 0, with the order number saved for the matching search method to poll.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Net;
using System.Net.Security;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Xml;
using System.Linq;
using System.Web;

namespace talmenex.Km_UnionPayAll
{
    //飞天大掌柜
    public class Km_UnionPayft : Km_UnionPayClass
    {
        /// <summary>
        /// All imports load the library by this file name from the application directory. Every call
        /// goes through it, so the path must match the file the sale and refund checks expect to be present.
        /// </summary>
        [DllImport("FTDaZhangGui.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int FT_Init();

        /// <summary>
        /// The StringBuilder arguments are output buffers that the marshaller hands to native code,
        /// so callers must give them enough capacity before the call; UnionPay_Sale pads each one
        /// with 1024 spaces for that reason.
        /// </summary>
        [DllImport("FTDaZhangGui.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int FT_DealEx(
        int nOutTime,                   //输出：二维码支付超时时间(2分钟=120秒)
        String sAmount,                 //输入：本次消费金额，如：1.23元，格式为：1.23，如果本次要输入的金额为0.01元时，把金额改为0.02元，如果要输入0元时，金额输入为：0.00
        bool bUseOutOrder,              //输入：是否启用外部传入订单号 
        StringBuilder sOrderNum,        //输入输出：外部程序传递订单号参数，长度不超过32字符，如果未使用外部订单号（bUseOutOrder=false），则该参数传入为""空，交易返回时返回的是生成的订单单号
        StringBuilder sBankOrder,       //输出：银行返回流水单号
        StringBuilder sCardNum,         //输出：卡号
        StringBuilder sMerchantID,      //输出：商户号
        StringBuilder sPayTime,         //输出：支付时间
        StringBuilder sPayWay,          //输出：交易类型：包含：微信支付宝银联（如：微信、支付宝、银联）
        StringBuilder sCouponAmount, //输出：优惠金额，单位：元
        StringBuilder sLastErrMsg       //输出：错误信息
        );

        [DllImport("FTDaZhangGui.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int FT_QueryEx(
        string sOrderNum,
        ref string sBankOrderNo,
        ref string sCardNum,
        ref string sMerchantID,
        ref string sPayTime,
        ref string sPayWay);

        /// <summary>
        /// sLastErrMsg receives the library's error text and needs the same preallocated capacity
        /// as the FT_DealEx output buffers.
        /// </summary>
        [DllImport("FTDaZhangGui.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int FT_Refund(
        string sOrderNum,       //输入：外部程序传递订单号参数，长度不超过32字符，使用当前交易返回的交易流水号
        string sAmount,         //输入：需要退款的金额，格式为：1.23，表示1.23元
        StringBuilder sLastErrMsg
        );

        /// <summary>
        /// Holds the parameter object of the current call so WritePrintFile can read SaleMoney and
        /// set PrintFile; each public entry point overwrites it first.
        /// </summary>
        private Km_UnionPayParm _auo_param;
        /// <summary>
        /// -2 means FT_Init has not run on this instance; 0 means it succeeded. Any other value is
        /// the last failing init code, and the next sale or refund retries the init.
        /// </summary>
        private int _InitFlag = -2;

        public Km_UnionPayft()
        {
            this.funType = "2";
        }

        public static string UnionType = "FT:飞天大掌柜*Km_UnionPayft";

        /// <summary>
        /// 交易
        /// </summary> 
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            // Must be set before any early return, because every failure path reports through
            // this._auo_param.msg.
            this._auo_param = auo_param;

            //确认目录下是否存在所需要的动态库文件
            if (!File.Exists(Environment.CurrentDirectory + "\\FTDaZhangGui.dll"))
            {
                this._auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件FTDaZhangGui.dll!";
                return -1;
            }

            // int.Parse runs before the try block, so a null or non-numeric MobilePay throws to
            // the caller instead of setting msg; a value of 0 or 1 is rejected.
            if (int.Parse(this._auo_param.MobilePay) < 2)
            {
                this._auo_param.msg = "移动支付接口请找商务授权站点2！";
                return -1;
            }

            try
            {
                // Init runs only until it first returns 0; after that, sales and refunds on the
                // same instance skip it, so the library is initialised once per object, not once
                // per call.
                if (this._InitFlag != 0)
                {
                    this._InitFlag = FT_Init();
                }

                if (this._InitFlag != 0)
                {
                    this._auo_param.msg = string.Format("初始化FTDaZhangGui.dll异常，返回码[{0}]！", this._InitFlag);
                    Km_Log.WriteLog(this._auo_param.msg);
                    return -1;
                }

                // The library expects yuan with two decimals, so for example 12.5 is sent as
                // "12.50".
                string money = this._auo_param.SaleMoney.ToString("0.00");

                //订单号
                StringBuilder sOrderNum = new StringBuilder();
                string PayOrderNo = NewPayOrderNo(0);
                sOrderNum.Append(PayOrderNo);

                // Each output buffer starts as 1024 spaces so the native side has room to write.
                // The results are read back with Trim() to drop leftover padding.
                StringBuilder sCardNum = new StringBuilder(new string(' ', 1024));
                StringBuilder sBankOrder = new StringBuilder(new string(' ', 1024));
                StringBuilder sMerchantID = new StringBuilder(new string(' ', 1024));
                StringBuilder sPayTime = new StringBuilder(new string(' ', 1024));
                StringBuilder sPayWay = new StringBuilder(new string(' ', 1024));
                StringBuilder sCouponAmount = new StringBuilder(new string(' ', 1024));
                StringBuilder sLastErrMsg = new StringBuilder(new string(' ', 1024));

                Km_Log.WriteLog(string.Format("本次交易消费金额:{0},订单号{1}", money, PayOrderNo));

                // 120 is the QR payment timeout in seconds. bUseOutOrder is false, so by the
                // parameter notes the library creates its own order number instead of using
                // PayOrderNo.
                int Result = FT_DealEx(120, money, false, sOrderNum, sBankOrder, sCardNum, sMerchantID,
                sPayTime, sPayWay, sCouponAmount, sLastErrMsg);

                Km_Log.WriteLog(string.Format("本次交易返回结果:返回码{0}，交易订单号{1},交易卡号、二维码{2}，商户号{3},支付时间{4},支付方式{5},优惠金额{6},错误信息{7}",
                    Result, sBankOrder.ToString().Trim(), sCardNum.ToString().Trim(), sMerchantID.ToString().Trim(),
                    sPayTime.ToString().Trim(), sPayWay.ToString().Trim(), sCouponAmount.ToString().Trim(), sLastErrMsg.ToString().Trim()));
                // Success needs both return code 0 and a non-empty bank serial number. A 0 with an
                // empty serial falls to the final else branch and is reported as a generic error.
                if (Result == 0 && !string.IsNullOrEmpty(sBankOrder.ToString().Trim()))
                {
                    // CardNo carries the bank serial number back to the caller, and the receipt is
                    // keyed by that same number.
                    this._auo_param.CardNo = sBankOrder.ToString().Trim();
                    WritePrintFile(sBankOrder.ToString().Trim(), "消费/SALE");//写凭证文件,支付类型名称 退款/RETURN  消费/SALE
                    return 1;
                }
                else if (Result == 2)
                {
                    this._auo_param.msg = "返回码[2],交易超时";
                    Km_Log.WriteLog(this._auo_param.msg);
                    return -1;
                }
                else if (Result == 3)
                {
                    this._auo_param.msg = "返回码[3],用户取消支付";
                    Km_Log.WriteLog(this._auo_param.msg);
                    return -1;
                }
                else if (Result == 4)
                {
                    this._auo_param.msg = "返回码[4],获取优惠券信息失败";
                    Km_Log.WriteLog(this._auo_param.msg);
                    return -1;
                }
                else
                {
                    // Any code other than 0, 2, 3 or 4 ends up here with the library's own error
                    // text; for example, code 7 with text "X" gives "返回码[7],错误描述[X]".
                    this._auo_param.msg = string.Format("返回码[{0}],错误描述[{1}]", Result, sLastErrMsg.ToString().Trim());
                    Km_Log.WriteLog(this._auo_param.msg);
                    return -1;
                }
            }
            catch (System.Exception exc)
            {
                this._auo_param.msg = "交易发生异常:" + exc.Message;
                Km_Log.WriteLog(this._auo_param.msg);
                return -1;
            }
        }

        /// <summary>
        /// 退款交易
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;

            //确认目录下是否存在所需要的动态库文件
            if (!File.Exists(Environment.CurrentDirectory + "\\FTDaZhangGui.dll"))
            {
                this._auo_param.msg = Environment.CurrentDirectory + "目录下未找到动态库文件FTDaZhangGui.dll!";
                return -1;
            }

            if (int.Parse(this._auo_param.MobilePay) < 2)
            {
                this._auo_param.msg = "移动支付接口请找商务授权站点2！";
                return -1;
            }

            try
            {
                if (this._InitFlag != 0)
                {
                    this._InitFlag = FT_Init();
                }

                if (this._InitFlag != 0)
                {
                    this._auo_param.msg = string.Format("初始化FTDaZhangGui.dll异常，返回码[{0}]！", this._InitFlag);
                    Km_Log.WriteLog(this._auo_param.msg);
                    return -1;
                }

                string money = this._auo_param.SaleMoney.ToString("0.00");
                string outOrderNo = "";
                // The "D" dialog asks the operator for the original transaction's order number.
                // Returns stays empty when the dialog is cancelled, which the next check treats as
                // an abort.
                Km_UnionPaywayInfo payway = new Km_UnionPaywayInfo("D");
                payway.ShowDialog();
                outOrderNo = payway.Returns;

                if (outOrderNo == "")
                {
                    this._auo_param.msg = "取消微信支付宝退货操作！";
                    Km_Log.WriteLog(this._auo_param.msg);
                    return -1;
                }

                StringBuilder sLastErrMsg = new StringBuilder(new string(' ', 1024));

                Km_Log.WriteLog(string.Format("本次交易退货金额:{0}，退货单号{1}", money, outOrderNo));

                // The refund always asks for the full SaleMoney against the entered order number.
                // No partial amount is chosen here.
                int Result = FT_Refund(outOrderNo, money, sLastErrMsg);

                Km_Log.WriteLog(string.Format("本次交易返回结果:返回码{0},错误信息{1}", Result, sLastErrMsg.ToString().Trim()));
                if (Result == 0)
                {
                    // On a refund, CardNo and the receipt carry the operator-entered order number,
                    // not a number from the library.
                    this._auo_param.CardNo = outOrderNo;
                    WritePrintFile(outOrderNo, "退款/RETURN");//写凭证文件,支付类型名称 退款/RETURN  消费/SALE
                    return 1;
                }
                else
                {
                    this._auo_param.msg = string.Format("返回码[{0}],错误描述[{1}]", Result, sLastErrMsg.ToString().Trim());
                    Km_Log.WriteLog(this._auo_param.msg);
                    return -1;
                }
            }
            catch (System.Exception exc)
            {
                this._auo_param.msg = "交易发生异常:" + exc.Message;
                Km_Log.WriteLog(this._auo_param.msg);
                return -1;
            }
        }

        /// <summary>
        /// 写凭证
        /// </summary>
        /// <param name="sOrderNum">订单号</param>
        /// <param name="_type">消费/退货</param>
        private void WritePrintFile(string sOrderNum, string _type)
        {
            //支付日期  交易金额
            string PayTime = DateTime.Now.ToString("yyyyMMddHHmmss");
            // Unlike the "0.00" string sent to the library, the amount on the receipt uses
            // SaleMoney's default ToString formatting.
            string money = this._auo_param.SaleMoney.ToString();

            // FileMode.Create below truncates this fixed file, so each receipt replaces the
            // previous one.
            string PrintFile = Km_Log.AppDir + "\\kmprintfile.txt";

            //制作微信或支付宝的收条文本
            StringBuilder sbPrintParam = new StringBuilder();
            sbPrintParam.Append("           POS签购单           \r\n");
            sbPrintParam.Append("-------------------------------\r\n");
            sbPrintParam.Append("交易订单号:" + sOrderNum + "\r\n");
            sbPrintParam.Append("日期时间:" + PayTime + "\r\n");
            sbPrintParam.Append("金额: RMB " + money + "  " + _type + "\r\n");
            sbPrintParam.Append("-------------------------------\r\n");
            sbPrintParam.Append("            仅供参考             \r\n");

            // ASCIIEncoding.Default is the static Encoding.Default, the system ANSI code page, so
            // the Chinese labels are written in that code page and not as 7-bit ASCII.
            byte[] bytePrintParam = System.Text.ASCIIEncoding.Default.GetBytes(sbPrintParam.ToString());

            FileStream objFileStream = new FileStream(PrintFile, FileMode.Create, FileAccess.Write);
            objFileStream.Write(bytePrintParam, 0, bytePrintParam.Length);
            objFileStream.Close();

            // PrintFile is set only once the file exists on disk, so a caller can use a non-null
            // PrintFile as a sign that the receipt was written.
            if (File.Exists(PrintFile))
            {
                this._auo_param.PrintFile = PrintFile;
            }
        }
    }

    //富友全渠道UPOP
    public class Km_UnionPayfy : Km_UnionPayClass
    {
        /// <summary>
        /// The base address; each request appends its endpoint, such as "/micropay" or
        /// "/commonQuery", to it.
        /// </summary>
        private string url_pay = "https://fundwx.fuiou.com";
        /// <summary>
        /// The merchant, institution and key fields start empty and are filled from the ini file by
        /// CheckSetting. Once a field is non-empty it is never reread.
        /// </summary>
        private string mchnt_cd = "";
        private string ins_cd = "";
        private string rsakey = "";
        private string rsapub = "";

        /// <summary>
        /// Passed to the settings dialog so it edits the same ini file that Ini reads.
        /// </summary>
        public string IniFileStr = Environment.CurrentDirectory + "\\kmjxc.ini";
        private Km_IniFile Ini = new Km_IniFile(Environment.CurrentDirectory + "\\kmjxc.ini");
        private DateTime dt_request = DateTime.Now;
        /// <summary>
        /// Lists of two-digit prefixes that Pay_Detail matches against the first two characters of
        /// the scanned code to choose order_type. Any prefix not listed is sent as UNIONPAY.
        /// </summary>
        private List<string> codeAlipay = new List<string> { "25", "26", "27", "28", "29", "30" };
        private List<string> codeWechat = new List<string> { "10", "11", "12", "13", "14", "15", "16", "17", "18", "19" };
        private List<string> codeYpay = new List<string> { "51" };

        public Km_UnionPayfy()
        {
            // str_name and str_ini are parallel arrays, with display label i matching ini key i,
            // and CheckSetting hands both to the settings dialog.
            this.str_name = new string[] { "商户号", "机构号", "商户RSA密钥", "银行RSA公钥" };//各种参数的中文名
            this.str_ini = new string[] { "fy_mchnt", "fy_ins", "fy_key", "fy_pubkey" };//参数对应的ini文件内容

            //获取本机IP地址
            this.LocalIP = GetClientLocalIPv4Address();
        }

        private string _localip;
        /// <summary>
        /// 本机IP地址
        /// </summary>
        public string LocalIP
        {
            get { return _localip; }
            set { _localip = value; }
        }

        /// <summary>
        /// 交易
        /// </summary> 
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            return this.Pay_Main(auo_param);
        }

        /// <summary>
        /// 退款交易
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            return this.Return_Main(auo_param);
        }

        #region 一键配置相关的函数
        /// <summary>
        /// Lazily loads the four credentials from section UNIONPAY, opens the settings dialog when
        /// any of them is missing, then reads them again. It returns false, with the dialog's
        /// ReTurn text in msg, if any is still empty.
        /// </summary>
        private bool CheckSetting()
        {
            if (string.IsNullOrEmpty(this.mchnt_cd))
            {
                this.mchnt_cd = Ini.ReadString("UNIONPAY", "fy_mchnt", "");
            }
            if (string.IsNullOrEmpty(this.ins_cd))
            {
                this.ins_cd = Ini.ReadString("UNIONPAY", "fy_ins", "");
            }
            if (string.IsNullOrEmpty(this.rsakey))
            {
                this.rsakey = Ini.ReadString("UNIONPAY", "fy_key", "");
            }
            if (string.IsNullOrEmpty(this.rsapub))
            {
                this.rsapub = Ini.ReadString("UNIONPAY", "fy_pubkey", "");
            }
            // With fy_debug=1 the base gains a "/micropay" segment. Because endpoints are appended
            // to it, the sale request then goes to "/micropay/micropay", and the change lasts for
            // the rest of this instance's life.
            if (Ini.ReadString("UNIONPAY", "fy_debug", "0") == "1")
            {
                this.url_pay = "https://fundwx.fuiou.com/micropay";
            }

            if (string.IsNullOrEmpty(this.mchnt_cd) || string.IsNullOrEmpty(this.ins_cd)
                || string.IsNullOrEmpty(this.rsakey) || string.IsNullOrEmpty(this.rsapub))
            {
                string[] str_name = this.str_name;
                string[] str_ini = this.str_ini;
                string t = "";
                Km_UnionPayMsgInfo msginfo = new Km_UnionPayMsgInfo(this.UnionPayParm, IniFileStr, str_name, str_ini, t);
                msginfo.ShowDialog();
                this.mchnt_cd = Ini.ReadString("UNIONPAY", "fy_mchnt", "");
                this.ins_cd = Ini.ReadString("UNIONPAY", "fy_ins", "");
                this.rsakey = Ini.ReadString("UNIONPAY", "fy_key", "");
                this.rsapub = Ini.ReadString("UNIONPAY", "fy_pubkey", "");

                // All four values must be present after the dialog; leaving any one empty aborts
                // the transaction.
                if (string.IsNullOrEmpty(this.mchnt_cd) || string.IsNullOrEmpty(this.ins_cd)
                || string.IsNullOrEmpty(this.rsakey) || string.IsNullOrEmpty(this.rsapub))
                {
                    this.UnionPayParm.msg = msginfo.ReTurn;
                    return false;
                }
            }

            return true;
        }
        #endregion

        #region 公共接口

        /// <summary>
        /// 扫码消费
        /// </summary>
        public override int Pay_Detail(PayParameter payparm)
        {
            // Only the entry points that start a transaction run CheckSetting. Pay_Search and
            // Return_Search use whatever values it already loaded.
            if (!CheckSetting())
            {
                return -1;
            }

            // The "N" dialog reads the customer's payment code. An empty or all-blank entry counts
            // as a cancel.
            Km_UnionPaywayInfo authcode = new Km_UnionPaywayInfo("N");
            authcode.ShowDialog();
            string AuthCode = authcode.Returns.Trim();
            if (AuthCode == "")
            {
                this.UnionPayParm.msg = "取消扫码消费操作！";
                return -1;
            }

            //获取银联内部订单号(32位长度内不允许已-开头)
            string outOrderNo = GetUnionOrderNo();
            //条码类型
            string type = "ALIPAY";
            // A one-character code passes the empty check, but Substring(0, 2) then throws. That
            // happens outside any try, so the exception reaches the caller.
            if (codeAlipay.Contains(AuthCode.Substring(0, 2)))
            {
                type = "ALIPAY";
            }
            else if (codeWechat.Contains(AuthCode.Substring(0, 2)))
            {
                type = "WECHAT";
            }
            else if (codeYpay.Contains(AuthCode.Substring(0, 2)))
            {
                type = "BESTPAY";
            }
            else
            {
                type = "UNIONPAY";
            }

            //请求参数
            Dictionary<string, string> parameter = new Dictionary<string, string>();
            parameter.Add("version", "1");
            parameter.Add("ins_cd", ins_cd);
            parameter.Add("mchnt_cd", mchnt_cd);
            parameter.Add("term_id", "88888888");
            // A GUID in "N" format gives a fresh 32-character hex string for each request.
            parameter.Add("random_str", Guid.NewGuid().ToString("N"));
            parameter.Add("order_type", type);
            parameter.Add("goods_des", "订单号" + outOrderNo);
            parameter.Add("mchnt_order_no", outOrderNo);
            parameter.Add("curr_type", "CNY");
            // The amount goes in fen as a whole number: 12.34 yuan becomes "1234". Convert.ToInt32
            // rounds to the nearest integer rather than truncating.
            parameter.Add("order_amt", Convert.ToInt32(this.UnionPayParm.SaleMoney * 100).ToString());
            parameter.Add("term_ip", LocalIP);
            parameter.Add("txn_begin_ts", DateTime.Now.ToString("yyyyMMddHHmmss"));
            parameter.Add("auth_code", AuthCode);
            parameter.Add("sence", "1");
            parameter.Add("goods_tag", "");
            parameter.Add("goods_detail", "");
            parameter.Add("addn_inf", "");

            // The signature is computed before "sign" is added to the dictionary. Encrypt also
            // skips any key named sign, so the order of these two lines does not change the signed
            // text.
            string sign = this.Encrypt(parameter);//签名
            parameter.Add("sign", sign);

            //XML格式
            XmlDocument xmldoc = new XmlDocument();
            XmlElement rootel = xmldoc.CreateElement("xml");
            xmldoc.AppendChild(rootel);
            // Each parameter becomes a child element of <xml>. InnerText escapes any markup
            // characters in the values.
            foreach (KeyValuePair<string, string> kv in parameter)
            {
                XmlElement tagel = xmldoc.CreateElement(kv.Key);
                tagel.InnerText = kv.Value;
                rootel.AppendChild(tagel);
            }
            //发送前UrlEncode
            string req = UrlEncode("<?xml version=\"1.0\" encoding=\"GBK\" standalone=\"yes\"?>" + xmldoc.OuterXml, Encoding.GetEncoding("GBK"));
            // Logs the XML once encoded. post encodes it a second time, so "<" goes out as "%3C"
            // here and "%253C" on the wire.
            Km_Log.WriteLog("发送报文:" + req);
            // The call to post sits outside the try below. A network error that fails within 3
            // seconds is rethrown by post and leaves this method as an exception.
            string resp = this.post(url_pay + "/micropay", req);
            Km_Log.WriteLog("返回报文:" + resp);
            // "AuthByOper" is the marker post returns when a request fails after more than 3
            // seconds. The outcome is then unknown, so the order goes to CheckOrderOverTime for
            // operator confirmation.
            if (resp == "AuthByOper")
            {
                return this.CheckOrderOverTime(outOrderNo, "消费/SALE", "交易发生错误，请手工确认交易结果！");
            }
            else
            {
                try
                {
                    // Missing keys such as result_code, sign or result_msg throw
                    // KeyNotFoundException, and malformed XML throws too. The catch below turns
                    // all of these into -1 with "结果解析异常".
                    Dictionary<string, string> dic = this.formartResult(resp);
                    string code = dic["result_code"];

                    // Only a success reply has its signature checked. The gateway trace number is
                    // returned through CardNo.
                    if (code == "000000")
                    {
                        //验签
                        if (!VerifySign(dic, dic["sign"]))
                        {
                            this.UnionPayParm.msg = "返回结果签名验证不通过，请检查！";
                            Km_Log.WriteLog(this.UnionPayParm.msg);
                            return -1;
                        }
                        this.UnionPayParm.CardNo = dic["reserved_fy_trace_no"];
                        this.UnionPayParm.msg = "交易成功！";
                        Km_Log.WriteLog(this.UnionPayParm.msg);
                        return 1;
                    }
                    //等待支付
                    else if (code == "030010" || code == "010002" || code == "010001" || code == "9999" || code == "2001" || code == "2002")
                    {
                        // These codes mean the payment is still pending. The generated order
                        // number and the code type are stored so Pay_Search can poll with the same
                        // order_type and mchnt_order_no, and 0 tells the caller to keep polling.
                        payparm.OrderNo = outOrderNo;
                        payparm.PayType = NumPayType.Pay;
                        payparm.CodeType = type;
                        return 0;
                    }
                    else
                    {
                        // Any other result_code is a final failure, and the gateway's result_msg
                        // is appended to the message.
                        this.UnionPayParm.msg = "交易失败！" + dic["result_msg"];
                        Km_Log.WriteLog(this.UnionPayParm.msg);
                        return -1;
                    }
                }
                catch (Exception e)
                {
                    this.UnionPayParm.msg = "结果解析异常！" + e.Message;
                    Km_Log.WriteLog(this.UnionPayParm.msg);
                    return -1;
                }
            }
        }

        /// <summary>
        /// 查询扫码交易结果
        /// </summary>
        public override int Pay_Search(PayParameter payparm)
        {
            //请求参数
            Dictionary<string, string> parameter = new Dictionary<string, string>();
            // The query relies on ins_cd, mchnt_cd and rsakey already loaded by an earlier
            // CheckSetting, and on OrderNo and CodeType set by Pay_Detail.
            parameter.Add("version", "1");
            parameter.Add("ins_cd", ins_cd);
            parameter.Add("mchnt_cd", mchnt_cd);
            parameter.Add("term_id", "88888888");
            parameter.Add("order_type", payparm.CodeType);
            parameter.Add("mchnt_order_no", payparm.OrderNo);
            parameter.Add("random_str", Guid.NewGuid().ToString("N"));

            string sign = this.Encrypt(parameter);//签名
            parameter.Add("sign", sign);

            //XML格式
            XmlDocument xmldoc = new XmlDocument();
            XmlElement rootel = xmldoc.CreateElement("xml");
            xmldoc.AppendChild(rootel);
            foreach (KeyValuePair<string, string> kv in parameter)
            {
                XmlElement tagel = xmldoc.CreateElement(kv.Key);
                tagel.InnerText = kv.Value;
                rootel.AppendChild(tagel);
            }
            //发送前UrlEncode
            string req = UrlEncode("<?xml version=\"1.0\" encoding=\"GBK\" standalone=\"yes\"?>" + xmldoc.OuterXml, Encoding.GetEncoding("GBK"));
            Km_Log.WriteLog("发送报文:" + req);
            // The query endpoint comes from the same url_pay base, so the fy_debug switch affects
            // it too.
            string resp = this.post(url_pay + "/commonQuery", req);
            Km_Log.WriteLog("返回报文:" + resp);
            if (resp == "AuthByOper")
            {
                // If the query itself times out, the payment is treated as still pending rather
                // than failed, so polling goes on.
                return 0;
            }
            else
            {
                try
                {
                    Dictionary<string, string> dic = this.formartResult(resp);
                    string code = dic["result_code"];
                    // trans_stat is read before any branch, so a reply without it throws and
                    // returns -1 even when result_code is "9999".
                    string status = dic["trans_stat"];
                    if (code == "000000" && status == "SUCCESS")
                    {
                        //验签
                        if (!VerifySign(dic, dic["sign"]))
                        {
                            this.UnionPayParm.msg = "返回结果签名验证不通过，请检查！";
                            Km_Log.WriteLog(this.UnionPayParm.msg);
                            return -1;
                        }
                        this.UnionPayParm.CardNo = dic["reserved_fy_trace_no"];
                        this.UnionPayParm.msg = "交易成功！";
                        Km_Log.WriteLog(this.UnionPayParm.msg);
                        return 1;
                    }
                    else if ((code == "000000" && status == "USERPAYING") || code == "9999")
                    {
                        //等待支付
                        return 0;
                    }
                    else
                    {
                        this.UnionPayParm.msg = "交易失败！" + dic["result_msg"];
                        Km_Log.WriteLog(this.UnionPayParm.msg);
                        return -1;
                    }
                }
                catch (Exception e)
                {
                    this.UnionPayParm.msg = "结果解析异常！" + e.Message;
                    Km_Log.WriteLog(this.UnionPayParm.msg);
                    return -1;
                }
            }
        }

        /// <summary>
        /// 扫码退款
        /// </summary>
        public override int Return_Detail(PayParameter payparm)
        {
            if (!CheckSetting())
            {
                return -1;
            }

            // RetType tells the refund dialog which kind of transaction it is collecting. An empty
            // Returns from that dialog means the operator cancelled.
            this.UnionPayParm.RetType = "退货交易";
            Km_UnionRetMemoBankFormYYF msginfo = new Km_UnionRetMemoBankFormYYF(this.UnionPayParm);
            msginfo.ShowDialog();
            if (msginfo.Returns == "")
            {
                this.UnionPayParm.msg = "提示:取消银联退货交易";
                return -1;
            }
            // These three values come from the operator's entry in the dialog. OrgSerialNo is the
            // original payment's merchant order number sent as mchnt_order_no.
            string OrgSerialNo = msginfo.OrgSerialNo;//交易日志号
            string OrgAuthId = msginfo.OrgAuthId;//授权码
            string OrgReferNo = msginfo.OrgReferNo;//类型1支付宝2微信3翼支付4默认银联

            // The operator's type digit is mapped to the gateway's order_type; for example "2"
            // becomes "WECHAT", and any value other than 1 to 3, including empty, becomes
            // "UNIONPAY".
            if (OrgReferNo == "1")
            {
                OrgReferNo = "ALIPAY";
            }
            else if (OrgReferNo == "2")
            {
                OrgReferNo = "WECHAT";
            }
            else if (OrgReferNo == "3")
            {
                OrgReferNo = "BESTPAY";
            }
            else
            {
                OrgReferNo = "UNIONPAY";
            }

            // The refund gets its own new order number. The original order is identified only by
            // mchnt_order_no.
            string outOrderNo = GetUnionOrderNo();//获取银联内部订单号

            //请求参数
            Dictionary<string, string> parameter = new Dictionary<string, string>();
            parameter.Add("version", "1");
            parameter.Add("ins_cd", ins_cd);
            parameter.Add("mchnt_cd", mchnt_cd);
            parameter.Add("term_id", "88888888");
            parameter.Add("mchnt_order_no", OrgSerialNo);
            parameter.Add("random_str", Guid.NewGuid().ToString("N"));
            parameter.Add("order_type", OrgReferNo);
            parameter.Add("refund_order_no", outOrderNo);
            // total_amt and refund_amt both come from SaleMoney, so the request always refunds the
            // whole entered amount; for example, 8.80 yuan sends 880 in both fields.
            parameter.Add("total_amt", Convert.ToInt32(this.UnionPayParm.SaleMoney * 100).ToString());
            parameter.Add("refund_amt", Convert.ToInt32(this.UnionPayParm.SaleMoney * 100).ToString());
            parameter.Add("operator_id", "");
            // reserved_origi_dt is sent only when given, and because of its "reserved" prefix it
            // never enters the signature.
            if (!string.IsNullOrEmpty(OrgAuthId))
            {
                parameter.Add("reserved_origi_dt", OrgAuthId);//商户访问富友时送的终端交易时间
            }

            string sign = this.Encrypt(parameter);//签名
            parameter.Add("sign", sign);

            //XML格式
            XmlDocument xmldoc = new XmlDocument();
            XmlElement rootel = xmldoc.CreateElement("xml");
            xmldoc.AppendChild(rootel);
            foreach (KeyValuePair<string, string> kv in parameter)
            {
                XmlElement tagel = xmldoc.CreateElement(kv.Key);
                tagel.InnerText = kv.Value;
                rootel.AppendChild(tagel);
            }
            //发送前UrlEncode
            string req = UrlEncode("<?xml version=\"1.0\" encoding=\"GBK\" standalone=\"yes\"?>" + xmldoc.OuterXml, Encoding.GetEncoding("GBK"));
            Km_Log.WriteLog("发送报文:" + req);
            // Refunds use the /commonRefund endpoint with the same signing and double encoding as
            // sales.
            string resp = this.post(url_pay + "/commonRefund", req);
            Km_Log.WriteLog("返回报文:" + resp);
            // As with a sale, a slow failure hands the refund order number to CheckOrderOverTime,
            // here labelled as a return.
            if (resp == "AuthByOper")
            {
                return this.CheckOrderOverTime(outOrderNo, "退货/RETURN", "交易发生错误，请手工确认交易结果！");
            }
            else
            {
                try
                {
                    Dictionary<string, string> dic = this.formartResult(resp);
                    string code = dic["result_code"];
                    if (code == "000000")
                    {
                        //验签
                        if (!VerifySign(dic, dic["sign"]))
                        {
                            this.UnionPayParm.msg = "返回结果签名验证不通过，请检查！";
                            Km_Log.WriteLog(this.UnionPayParm.msg);
                            return -1;
                        }
                        this.UnionPayParm.CardNo = dic["reserved_fy_trace_no"];
                        this.UnionPayParm.msg = "交易成功！";
                        Km_Log.WriteLog(this.UnionPayParm.msg);
                        return 1;
                    }
                    //等待支付
                    else if (code == "030010" || code == "010002" || code == "010001" || code == "9999" || code == "2001" || code == "2002")
                    {
                        // The pending refund's own order number is kept, not the original sale's,
                        // because Return_Search queries by refund_order_no.
                        payparm.OrderNo = outOrderNo;
                        payparm.PayType = NumPayType.Return;
                        payparm.CodeType = OrgReferNo;
                        return 0;
                    }
                    else
                    {
                        this.UnionPayParm.msg = "交易失败！" + dic["result_msg"];
                        Km_Log.WriteLog(this.UnionPayParm.msg);
                        return -1;
                    }
                }
                catch (Exception e)
                {
                    this.UnionPayParm.msg = "交易结果解析异常！" + e.Message;
                    Km_Log.WriteLog(this.UnionPayParm.msg);
                    return -1;
                }
            }
        }

        /// <summary>
        /// 查询退款交易结果
        /// </summary>
        public override int Return_Search(PayParameter payparm)
        {
            //请求参数
            Dictionary<string, string> parameter = new Dictionary<string, string>();
            parameter.Add("version", "1");
            parameter.Add("ins_cd", ins_cd);
            parameter.Add("mchnt_cd", mchnt_cd);
            parameter.Add("term_id", "88888888");
            // payparm.OrderNo is the refund order number that Return_Detail stored when the
            // gateway reported the refund as pending.
            parameter.Add("refund_order_no", payparm.OrderNo);
            parameter.Add("random_str", Guid.NewGuid().ToString("N"));

            string sign = this.Encrypt(parameter);//签名
            parameter.Add("sign", sign);

            //XML格式
            XmlDocument xmldoc = new XmlDocument();
            XmlElement rootel = xmldoc.CreateElement("xml");
            xmldoc.AppendChild(rootel);
            foreach (KeyValuePair<string, string> kv in parameter)
            {
                XmlElement tagel = xmldoc.CreateElement(kv.Key);
                tagel.InnerText = kv.Value;
                rootel.AppendChild(tagel);
            }
            //发送前UrlEncode
            string req = UrlEncode("<?xml version=\"1.0\" encoding=\"GBK\" standalone=\"yes\"?>" + xmldoc.OuterXml, Encoding.GetEncoding("GBK"));
            Km_Log.WriteLog("发送报文:" + req);
            string resp = this.post(url_pay + "/refundQuery", req);
            Km_Log.WriteLog("返回报文:" + resp);
            // A timed-out query keeps the refund in the pending state, the same as in Pay_Search.
            if (resp == "AuthByOper")
            {
                return 0;
            }
            else
            {
                try
                {
                    Dictionary<string, string> dic = this.formartResult(resp);
                    string code = dic["result_code"];
                    string status = dic["trans_stat"];
                    // Success needs both result_code "000000" and trans_stat "SUCCESS". Pending is
                    // "USERPAYING", or result_code "9999" when trans_stat is present.
                    if (code == "000000" && status == "SUCCESS")
                    {
                        //验签
                        if (!VerifySign(dic, dic["sign"]))
                        {
                            this.UnionPayParm.msg = "返回结果签名验证不通过，请检查！";
                            Km_Log.WriteLog(this.UnionPayParm.msg);
                            return -1;
                        }
                        this.UnionPayParm.CardNo = dic["reserved_fy_trace_no"];
                        this.UnionPayParm.msg = "交易成功！";
                        Km_Log.WriteLog(this.UnionPayParm.msg);
                        return 1;
                    }
                    else if ((code == "000000" && status == "USERPAYING") || code == "9999")
                    {
                        //等待支付
                        return 0;
                    }
                    else
                    {
                        this.UnionPayParm.msg = "交易失败！" + dic["result_msg"];
                        Km_Log.WriteLog(this.UnionPayParm.msg);
                        return -1;
                    }
                }
                catch (Exception e)
                {
                    this.UnionPayParm.msg = "结果解析异常！" + e.Message;
                    Km_Log.WriteLog(this.UnionPayParm.msg);
                    return -1;
                }
            }
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// Produces the value sent as term_ip. It never throws: any failure is logged and gives
        /// 127.0.0.1.
        /// </summary>
        private string GetClientLocalIPv4Address()
        {
            string localIP = string.Empty;
            try
            {
                // The loop keeps overwriting localIP, so the result is the last IPv4 address in
                // the host's list, not the first.
                foreach (IPAddress _IPAddress in Dns.GetHostAddresses(Dns.GetHostName()))
                {
                    if (_IPAddress.AddressFamily.ToString() == System.Net.Sockets.AddressFamily.InterNetwork.ToString())
                    {
                        localIP = _IPAddress.ToString();
                    }
                }

                if (string.IsNullOrEmpty(localIP) || localIP.Contains(":") || localIP.StartsWith("172.") || localIP.StartsWith("25."))
                {
                    //获取不到或获取虚拟网卡直接用127.0.0.1
                    localIP = "127.0.0.1";
                }

                return localIP;
            }
            catch (Exception e)
            {
                Km_Log.WriteLog("IP获取错误:" + e.Message);
                return "127.0.0.1";
            }
        }

        /// <summary>
        /// 加签
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        private string Encrypt(IDictionary parameter)
        {
            // Builds the text to sign by sorting keys ordinally and joining "key=value" with "&".
            // Null values count as empty, and the keys "sign" and anything starting with
            // "reserved" (any case) are left out.
            StringBuilder s = new StringBuilder();
            ArrayList akeys = new ArrayList(parameter.Keys);
            // Ordinal order compares raw character codes, so "goods_des" comes before
            // "goods_detail" ('s' before 't'), and any uppercase key would sort before all
            // lowercase keys.
            akeys.Sort(StringComparer.Ordinal);
            foreach (string key in akeys)
            {
                string value = (string)parameter[key];
                if (value == null)
                {
                    value = "";
                }
                // Empty values are still included, for example "goods_detail=&goods_tag=". For a
                // map {version=1, ins_cd=A, reserved_x=B, sign=S} the signed text is
                // "ins_cd=A&version=1".
                if ("sign".CompareTo(key) != 0)
                {
                    if (!key.ToLower().StartsWith("reserved"))
                    {
                        //值为空的继续参与签名
                        s.Append(key + "=" + value + "&");
                    }
                }
            }
            // Only the final trailing "&" is removed. The text is then handed to Sign.sign with
            // the merchant key, and its result becomes the sign field.
            string res = s.ToString().TrimEnd('&');
            Km_Log.WriteLog("签名原文:" + res);
            string result = Sign.sign(res, this.rsakey);
            Km_Log.WriteLog("签名结果:" + result);
            return result;
        }

        /// <summary>
        /// 验签
        /// </summary>
        /// <param name="dic"></param>
        /// <param name="sign"></param>
        /// <returns></returns>
        private bool VerifySign(Dictionary<string, string> dic, string sign)
        {
            // Rebuilds the signed text from the reply with the same rules as Encrypt, so both
            // sides must exclude the same keys.
            StringBuilder s = new StringBuilder();
            ArrayList akeys = new ArrayList(dic.Keys);
            akeys.Sort(StringComparer.Ordinal);
            foreach (string key in akeys)
            {
                string value = dic[key];
                if (value == null)
                {
                    value = "";
                }
                // The reply's own sign element is in dic but is skipped here and passed separately
                // as the value to check.
                if ("sign".CompareTo(key) != 0)
                {
                    if (!key.ToLower().StartsWith("reserved"))
                    {
                        //值为空的继续参与签名
                        s.Append(key + "=" + value + "&");
                    }
                }
            }
            string res = s.ToString().TrimEnd('&');
            // Checks against the gateway's public key from the fy_pubkey setting, not the merchant
            // key used for outgoing requests.
            return Sign.verify(res, sign, this.rsapub);
        }

        /// <summary>
        /// 参数URL编码
        /// </summary>
        /// <param name="temp"></param>
        /// <param name="encoding"></param>
        /// <returns></returns>
        private string UrlEncode(string temp, Encoding encoding)
        {
            // Encodes one character at a time and uppercases only the escapes. The XML declaration
            // and the Chinese text therefore become uppercase %XX GBK bytes, while plain letters
            // and digits pass through unchanged.
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < temp.Length; i++)
            {
                string t = temp[i].ToString();
                string k;
                k = HttpUtility.UrlEncode(t, encoding);
                // An unchanged character is appended as it is. A space becomes "+" and '<' becomes
                // "%3C".
                if (t == k)
                {
                    builder.Append(t);
                }
                else
                {
                    builder.Append(k.ToUpper());
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Https请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private string post(string url, string data)
        {
            // start times the whole request so that a failure can be sorted into fast (rethrown)
            // or slow (outcome unknown).
            string resultData = "";
            DateTime start = DateTime.Now;

            try
            {
                // ServicePointManager settings are process-wide, so this forces TLS 1.2 for every
                // later request in the application, not just this one.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                ServicePointManager.Expect100Continue = true;

                //以HttpWebRequest对象的默认状态请求数据
                HttpWebRequest webRequest = WebRequest.Create(url) as HttpWebRequest;
                webRequest.Method = "POST";
                webRequest.ContentType = "application/x-www-form-urlencoded; charset=GBK";
                //指定Stream使用的编码
                Encoding encoding = Encoding.GetEncoding("GBK");

                // The body is a single form field "req" whose value is URL-encoded again. Because
                // callers pass text that is already encoded, the XML travels encoded twice.
                StringBuilder body = new StringBuilder();
                body.AppendFormat("req={0}", UrlEncode(data, Encoding.GetEncoding("GBK")));

                byte[] buf = encoding.GetBytes(body.ToString());

                using (Stream stream = webRequest.GetRequestStream())
                {
                    stream.Write(buf, 0, buf.Length);
                }
                using (Stream stream = (webRequest.GetResponse() as HttpWebResponse).GetResponseStream())
                {
                    resultData = new StreamReader(stream, Encoding.GetEncoding("GBK")).ReadToEnd();
                }
                // The reply is read as GBK and URL-decoded once, and formartResult expects the
                // result to be plain XML.
                return HttpUtility.UrlDecode(resultData, Encoding.GetEncoding("GBK"));
            }
            catch (Exception e)
            {
                Km_Log.WriteLog("请求异常:" + e.Message);
                // A failure after more than 3 seconds, such as a 100-second request timeout,
                // returns "AuthByOper" because the gateway may have processed the order. A quicker
                // failure, such as a name resolution error, is rethrown to the caller.
                if ((DateTime.Now - start).TotalSeconds > 3)
                {
                    Km_Log.WriteLog("进行人工确认流程");
                    return "AuthByOper";
                }
                throw e;
            }
        }

        /// <summary>
        /// 结果转Dictionary进行验签
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        private Dictionary<string, string> formartResult(string content)
        {
            // Turns the <xml> reply into a name-to-text map for result handling and signature
            // checks.
            XmlDocument xmldoc = new XmlDocument();
            // With no resolver, external entities and DTDs referenced by the reply are not
            // fetched.
            xmldoc.XmlResolver = null;
            xmldoc.LoadXml(content);
            // The root must be named "xml". Otherwise SelectSingleNode returns null, and the
            // NullReferenceException is caught by the calling method as a parse error.
            XmlNodeList xmlnode = xmldoc.SelectSingleNode("xml").ChildNodes;
            Dictionary<string, string> resMap = new Dictionary<string, string>();
            foreach (XmlNode xn in xmlnode)
            {
                // If an element name repeats, only its first value is kept.
                if (!string.IsNullOrEmpty(xn.Name) && !resMap.Keys.Contains(xn.Name))
                {
                    resMap.Add(xn.Name, xn.InnerText);
                }
            }
            return resMap;
        }
        #endregion

    }
}

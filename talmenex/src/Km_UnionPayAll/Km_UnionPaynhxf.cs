/*
 * Takes mobile code payments and refunds for a point-of-sale client through the trustpay client
 * library. UnionPay_Sale and UnionPay_Return check the authorization level and the merchant
 * settings in kmjxc.ini, prompt for a code, and hand it to a per-channel request method. Each sale
 * method builds an order, posts it, and on an uncertain return code calls SearchPayState.
 * SearchPayState polls the order for about a minute, and the operator can choose to keep waiting.
 * Successful paths write a receipt text file through WritePrintFile and put its path and the order
 * number on the parameter object. When settings are missing, or the response reports a
 * configuration error, CreateWebFile rewrites km_unionpay_c.exe.config and the call ends with -1
 * so the operator logs in again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using com.abc.trustpay.client;
using com.abc.trustpay.client.ebus;
using Newtonsoft.Json;
using System.IO;
using System.Text;
using System.Threading;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// The public entry points return 1 for success and -1 for any failure or cancellation. Text
    /// for the operator goes into _auo_param.msg, and successful transactions also set CardNo and,
    /// when the receipt file exists, PrintFile.
    /// </summary>
    public class Km_UnionPaynhxf : Km_UnionPayClass
    {
        public static string UnionType = "NHXF:农行API线上支付平台5*" + "Km_UnionPaynhxf";
        /// <summary>
        /// The parameter object of the current call. Every entry method and helper reassigns it
        /// first, and results (msg, CardNo, PrintFile) are written back through it, so the caller
        /// reads them from the object it passed in.
        /// </summary>
        Km_UnionPayParm _auo_param;
        /// <summary>
        /// Static switch shared by all instances, starting as "0". Only when it is "1" does a
        /// successful sale or refund also call UfBankPayflow.
        /// </summary>
        public static string writeflow = "0";
        /// <summary>
        /// IniFileStr and Ini both point at kmjxc.ini in the current working directory rather than
        /// the executable's folder, so the settings found depend on where the process was started.
        /// IniFileStr is handed to the settings dialog, and Ini is used for every read.
        /// </summary>
        public String IniFileStr = System.Environment.CurrentDirectory + "\\kmjxc.ini";
        Km_IniFile Ini = new Km_IniFile(System.Environment.CurrentDirectory + "\\kmjxc.ini");//UnionPaynhxf配置文件
        /// <summary>
        /// Scratch fields that each request method fills just before it uses them.
        /// </summary>
        string path, flowno, order_desc;
        /// <summary>
        /// Channel code of the last sale attempt ("01", "02" or "03"). UnionPay_Return maps it
        /// again before writing a flow record.
        /// </summary>
        public string payway = "";
        public Km_UnionPaynhxf()
        {
            // str_name holds the dialog labels and str_ini the matching ini keys, paired index by
            // index. A new setting must be added to both arrays at the same position.
            str_name = new string[] {"商户号","商户证书路径","商户证书密码","备注(自定义)"};//线下码
            str_ini = new string[] {"MerchantID","MerchantCertFile","MerchantCertPassword","order_desc"}; //农行线下
        }

        //付款
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            // The sale runs in this order: MobilePay gate, merchant-settings check, code prompt,
            // routing by the code's first two digits, then an optional flow record. Int32.Parse
            // runs before the try block, so a non-numeric MobilePay throws to the caller instead
            // of returning -1.
            _auo_param = auo_param;
            String b, c, d;
            String outstr;
            String Payinfo;
            int outret=0;
            // A MobilePay value below 5 (for example "4") ends the sale at once with -1. A value
            // of "5" or more continues.
            if (Int32.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }

            //读取文件
            b = Ini.ReadString("UNIONPAY", "MerchantID", "");
            Ini.ReadString("UNIONPAY", "TrustPayCertFile", "");
            Ini.ReadString("UNIONPAY", "TrustStoreFile", "");
            c = Ini.ReadString("UNIONPAY", "MerchantCertFile", "");
            d = Ini.ReadString("UNIONPAY", "MerchantCertPassword", "");

            // The merchant ID (b), certificate file (c) and certificate password (d) must all be
            // non-empty, otherwise the settings dialog opens. If the dialog returns a non-empty
            // ReTurn, the three values are re-read, the library config file is rewritten, and the
            // sale stops with -1 so the operator logs in again. An empty ReTurn falls through to
            // the payment prompt with the values as first read.
            if (b == "" || c == "" || d == "")
            {
                Km_UnionPayMsgInfo setfrm = new Km_UnionPayMsgInfo(_auo_param, IniFileStr,str_name,str_ini, "");//"0"
                setfrm.ShowDialog();

                if (setfrm.ReTurn != "")
                {
                    b = Ini.ReadString("UNIONPAY", "MerchantID", "");
                    c = Ini.ReadString("UNIONPAY", "MerchantCertFile", "");
                    d = Ini.ReadString("UNIONPAY", "MerchantCertPassword", "");
                    //生成配置文件
                    CreateWebFile(b, c, d);
                    _auo_param.msg = "首次配置文件配置成功，请重新登录程序交易！";
                    return -1;
                }
            }

            //判断是微信或支付宝支付
            Km_UnionPaywayInfo payfrm = new Km_UnionPaywayInfo("W");
            payfrm.ShowDialog();
            // The code dialog is opened with "W" here and with "D" in UnionPay_Return. An empty
            // Returns means the operator cancelled.
            Payinfo = payfrm.Returns;//授权码

            if (Payinfo == "") 
            {
                _auo_param.msg = "取消微信支付宝消费操作!";
                return -1;     
            }
            try
            {
                // Routing uses the first two characters of the code. Codes starting 25 to 30 go to
                // SalePayByZfb (payway "02"), 10 to 19 go to SalePayByWx ("01"), and anything else
                // goes to SalePayByQRPayCode ("03"). For example, "134…" starts with "13" and
                // takes the second branch. A code shorter than two characters makes Substring
                // throw, and the catch below turns that into -1.
                if (Payinfo.Substring(0,2)=="25"|| Payinfo.Substring(0, 2) == "26" || Payinfo.Substring(0, 2) == "27" || Payinfo.Substring(0, 2) == "28" || Payinfo.Substring(0, 2) == "29" || Payinfo.Substring(0, 2) == "30")
                {
                    outret = SalePayByZfb(_auo_param, Payinfo);
                    // payway is assigned after the call returns, whatever its result, so it
                    // records the channel last attempted even when the sale failed.
                    payway = "02";
                }
                //--微信
                else if (Payinfo.Substring(0, 2) == "10" || Payinfo.Substring(0, 2) == "11" || Payinfo.Substring(0, 2) == "12" || Payinfo.Substring(0, 2) == "13" || Payinfo.Substring(0, 2) == "14" || Payinfo.Substring(0, 2) == "15" || Payinfo.Substring(0, 2) == "16" || Payinfo.Substring(0, 2) == "17" || Payinfo.Substring(0, 2) == "18" || Payinfo.Substring(0, 2) == "19")
                {
                    outret = SalePayByWx(_auo_param, Payinfo);
                    payway = "01";
                }
                //--农信银
                else
                {
                    outret = SalePayByQRPayCode(_auo_param, Payinfo);
                    payway = "03";
                }

                // Only outret == 1 counts as success. The flow record additionally needs writeflow
                // to be "1", and upflag "1" marks it as a sale.
                if(outret==1)
                {
                    string upflag = "1";
                    if(writeflow == "1")
                    {
                        //_auo_param.OperNo 消费员工编号 Convert.ToInt32(_auo_param.SaleMoney)结算金额 _auo_param.currentVipCard 会员卡号
                        UfBankPayflow(upflag, payway, _auo_param);
                    }
                }
                return outret;
            }
            catch (Exception ex)
            {
                // Any exception raised in the try block, from the substring test, a request method
                // or receipt writing, is logged under "UnionPay" and copied into msg. The method
                // then reports -1.
                outstr = "UnionPay_Sale 数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", outstr, null);
                _auo_param.msg = "提示:" + outstr;
                return -1;
            }
        }

        //退货
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            // The refund path applies the same MobilePay gate and settings check as UnionPay_Sale.
            // It then asks for the order number to refund and passes it to ReFundPay.
            _auo_param = auo_param;

            if (Int32.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }

            string b, c, d;
            string Payinfo = "", outstr;
            int outret = 0;

            //读取文件
            b = Ini.ReadString("UNIONPAY", "MerchantID", "");
            Ini.ReadString("UNIONPAY", "TrustPayCertFile", "");
            Ini.ReadString("UNIONPAY", "TrustStoreFile", "");
            c = Ini.ReadString("UNIONPAY", "MerchantCertFile", "");
            d = Ini.ReadString("UNIONPAY", "MerchantCertPassword", "");

            // Same settings rule as for sales. Missing values open the dialog, and a confirmed
            // dialog rewrites the config file and ends the refund with -1.
            if (b == "" || c == "" || d == "")
            {
                Km_UnionPayMsgInfo setfrm = new Km_UnionPayMsgInfo(_auo_param, IniFileStr,str_name,str_ini, "");//"0"
                setfrm.ShowDialog();

                if (setfrm.ReTurn != "")
                {
                    b = Ini.ReadString("UNIONPAY", "MerchantID", "");
                    c = Ini.ReadString("UNIONPAY", "MerchantCertFile", "");
                    d = Ini.ReadString("UNIONPAY", "MerchantCertPassword", "");
                    //生成配置文件
                    CreateWebFile(b, c, d);
                    _auo_param.msg = "首次配置文件配置成功，请重新登录程序交易！";
                    return -1;
                }
            }

            //判断是微信或支付宝支付
            Km_UnionPaywayInfo payfrm = new Km_UnionPaywayInfo("D");
            payfrm.ShowDialog();
            // Payinfo here is the order number of the original payment, which ReFundPay sends as
            // OrderNo.
            Payinfo = payfrm.Returns;//退货流水号

            if (Payinfo == "") 
            {
                _auo_param.msg = "取消微信支付宝退货操作!";
                return -1;     
            }

            try
            {
                outret = ReFundPay(_auo_param, Payinfo);

                if (outret == 1)
                {
                    string upflag = "2";
                    // "WeiXinRefund" maps to "01", "AliRefund" maps to "02", and every other value
                    // maps to "03". That includes a "01" or "02" left in payway by an earlier
                    // sale. upflag "2" marks a refund.
                    payway = payway == "WeiXinRefund" ? "01" : payway == "AliRefund" ? "02" : "03";
                    if (writeflow == "1")
                    {
                        //_auo_param.OperNo 消费员工编号 k Convert.ToInt32(_auo_param.SaleMoney)结算金额 _auo_param.currentVipCard 会员卡号
                        UfBankPayflow(upflag, payway, _auo_param);
                    }
                }
                return outret;
            }
            catch (Exception ex)
            {
                outstr = "UnionPay_Return 数据异常:" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", outstr, null);
                _auo_param.msg = "提示:" + outstr;
                return -1;
            }
        }

        //微信支付
        private int SalePayByWx(Km_UnionPayParm auo_param,string Payinfo)
        {
            // Sends a MICROPAY request with the scanned code as AccountNo, then interprets the
            // return code. "0000" is success, AP6419 or a qualifying AP6705 starts polling, a
            // configuration-error message rewrites the config file, and anything else fails. The
            // order number is built as described in SalePayByZfb.
            _auo_param = auo_param;


            //组合订单号
            String OutTradeNo = _auo_param.CashNo.Trim() + _auo_param.OperNo.Trim()
                + System.DateTime.Now.ToString("yyyyMMddHHmmss")
                + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);//订单号从配置读取 商品描述

            String subMerId = Ini.ReadString("UNIONPAY", "SubMerchantID", "");//子商户情况下需要此字段
            // The order description comes from the order_desc key that the settings dialog edits.
            // It is empty when that key is unset.
            order_desc = Ini.ReadString("UNIONPAY", "order_desc", "");


            // dicOrder holds the order fields, dic holds product lines keyed by number (one line,
            // key 1), and dicRequest holds request-level options. All three are filled before
            // postJSONRequest.
            UnifiedPaymentRequest unifiedRequest = new UnifiedPaymentRequest();
            Dictionary<String, String> dic;
            unifiedRequest.dicOrder["PayTypeID"] = "MICROPAY";//支付方式
            unifiedRequest.dicOrder["OrderNo"] = OutTradeNo;
            // The amount is sent with exactly two decimals, so 12.5 becomes "12.50".
            unifiedRequest.dicOrder["OrderAmount"] = _auo_param.SaleMoney.ToString("0.00");
            unifiedRequest.dicOrder["AccountNo"] = Payinfo;
            unifiedRequest.dicOrder["CurrencyCode"] = "156";
            unifiedRequest.dicOrder["OrderDesc"] = order_desc;
            // The date is formatted with '-' and then switched to '/'. In a .NET custom format '/'
            // is replaced by the culture's date separator, while '-' is literal, so this always
            // yields yyyy/MM/dd.
            unifiedRequest.dicOrder["OrderDate"] = (DateTime.Today.ToString("yyyy-MM-dd")).Replace('-', '/');//10位长度的日期yyy/MM/dd
            unifiedRequest.dicOrder["OrderTime"] = DateTime.Now.ToString("HH:mm:ss");
            unifiedRequest.dicOrder["InstallmentMark"] = "0";
            // The product line carries fixed values that do not depend on the sale. Of these, only
            // ProductName differs between the three sale methods.
            dic = new Dictionary<string, string>();
            dic["SubMerName"] = "测试";
            dic["SubMerId"] = "12345";
            dic["SubMerMCC"] = "0000";
            dic["SubMerchantRemarks"] = "测试";
            dic["ProductID"] = "IP000001";
            dic["ProductName"] = "微信支付";
            dic["UnitPrice"] = "1.00";
            dic["Qty"] = "1";
            dic["ProductRemarks"] = "测试商品";
            dic["ProductType"] = "消费类";
            dic["ProductDiscount"] = "0.9";
            dic["ProductExpiredDate"] = "10";
            unifiedRequest.dic.Add(1, dic);
            unifiedRequest.dicRequest["PaymentType"] = "8";//支付类型
            unifiedRequest.dicRequest["PaymentLinkType"] = "1";//支付链接方式
            unifiedRequest.dicRequest["NotifyType"] = "0";//通知方式
            unifiedRequest.dicRequest["ResultNotifyURL"] = "http://notify.example:8887/callback/payBackcall"; //入网时报备的后台通知URL
            unifiedRequest.dicRequest["MerModelFlag"] = "";
            unifiedRequest.dicRequest["CommodityType"] = "0499";
            unifiedRequest.dicRequest["IsBreakAccount"] = "0";//不分账


            // The whole request object is serialized into the log before it is sent.
            Km_Log.WriteLog(" 微信支付 传入参数：" + Json.ToJson(unifiedRequest), "", null);
            Km_Log.WriteLog(" 微信支付 请求处理中", "", null);
            unifiedRequest.postJSONRequest();


            StringBuilder tbl = new StringBuilder();
            // The return code and error message are read with JSON.GetKeyValue right after the
            // post, and every branch below compares them as strings.
            string retcode = JSON.GetKeyValue("ReturnCode");
            string retMsg = JSON.GetKeyValue("ErrorMessage");
            Km_Log.WriteLog(" 微信支付 银行返回响应码:" + retcode + ";描述：" + retMsg, "", null);

            // On "0000" the order number is saved in CardNo and a receipt is written to
            // kmprintfile.txt in the application directory. PrintFile is set only if that file
            // exists afterwards.
            if (retcode.Equals("0000"))
            {
                this._auo_param.msg = ("消费成功！");
                _auo_param.CardNo = OutTradeNo;
                path = Km_Log.AppDir + "\\kmprintfile.txt";
                // flowno keeps the last six characters of "000000" + FlowNo. "42" gives "000042",
                // and "1234567" gives "234567".
                flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                WritePrintFile(path, flowno, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费/ SALE", OutTradeNo);
                if (System.IO.File.Exists(path))
                {
                    _auo_param.PrintFile = path;
                }
                return 1;
            }
            else if (retcode.Equals("AP6419") || retcode.Equals("AP6705") && (retMsg.Contains("SYSTEMERROR") || retMsg.Contains("BANKERROR")))
            {
                int contnum;
                // SearchPayState returns 1 (paid), 0 (still pending after about 60 s) or -1
                // (failed). On 0 the operator decides, and any answer other than "取消" runs another
                // full polling round, with no limit on rounds. On -1 the loop breaks to return -1,
                // keeping the msg SearchPayState set.
                while (true)
                {
                    contnum = SearchPayState(_auo_param, "消费/Sale", OutTradeNo);
                    if (contnum == 1)//查询支付状态成功
                    {
                        return 1;
                    }
                    if(contnum==0)//循环
                    {
                        // This point is reached only after a full round of about 60 s of waiting,
                        // which is the timeout the dialog text reports.
                        Km_UnionPayInfo getstate = new Km_UnionPayInfo("消费超时60S，订单状态未完成，是否继续查询订单状态？");//弹窗让用户确认是否继续调用
                        getstate.ShowDialog();
                        if (getstate.Returns == "取消")
                        {
                            _auo_param.msg = ("消费失败,消费超时60S!");
                            Km_Log.WriteLog("消费失败,消费超时60S!", "", null);
                            return -1;
                        }
                        Km_Log.WriteLog("消费超时60S,继续查询订单状态!", "", null);
                        continue;
                    }
                    break;
                }
                
                return -1;
            }//此处是 商户端配置文件中参数设置错误
            else if (retMsg.Contains("商户端配置文件中参数设置错误"))//生成配置文件
            {
                string MerchantID = Ini.ReadString("UNIONPAY", "MerchantID", "");
                string MerchantCertFile = Ini.ReadString("UNIONPAY", "MerchantCertFile", "");
                string MerchantCertPassword = Ini.ReadString("UNIONPAY", "MerchantCertPassword", "");
                CreateWebFile(MerchantID, MerchantCertFile, MerchantCertPassword);
                _auo_param.msg = "配置文件初始化成功，请重新登录程序交易！";
                return -1;
            }
            else
            {
                // Every other return code fails, and the code and message are shown to the
                // operator and logged.
                _auo_param.msg = ("消费失败,!响应码: " + retcode + "; 描述：" + retMsg);
                Km_Log.WriteLog("消费失败, !响应码: " + retcode + "; 描述：" + retMsg, "", null);
                return -1;
            }
        }

        //支付宝支付
        private int SalePayByZfb(Km_UnionPayParm auo_param, string Payinfo)
        {
            // Follows the same flow as SalePayByWx but sends an ALI_PAY request. It also sets Fee,
            // several empty optional fields, and an order timeout one day ahead.
            _auo_param = auo_param;

            //组合订单号
            String cashdesk = _auo_param.CashNo.Trim();
            String operno = _auo_param.OperNo.Trim();                                                   //订单号必须保持唯一性 商户可以根据自己订单号的规则来生成    
            // The order number is cash-desk number, operator number, a 14-digit local timestamp,
            // then the last six characters of the zero-padded flow number. With CashNo "01",
            // OperNo "007" and FlowNo "42" it is "01007" + timestamp + "000042", 25 characters.
            // Its uniqueness rests on the timestamp changing between orders with the same other
            // parts.
            String OutTradeNo = cashdesk + operno + DateTime.Now.ToString("yyyyMMddHHmmss")          //订单号从配置读取 商品描述
                + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

            String subMerId = Ini.ReadString("UNIONPAY", "SubMerchantID", "");//子商户情况下需要此字段
             order_desc = Ini.ReadString("UNIONPAY", "order_desc", "");

            AlipayRequest unifiedRequest = new AlipayRequest();
            unifiedRequest.dicOrder["PayTypeID"] = "ALI_PAY";//支付方式
            unifiedRequest.dicOrder["OrderNo"] = OutTradeNo;
            unifiedRequest.dicOrder["OrderAmount"] = _auo_param.SaleMoney.ToString("0.00");
            unifiedRequest.dicOrder["Fee"] = "0";
            unifiedRequest.dicOrder["AccountNo"] = Payinfo;
            unifiedRequest.dicOrder["CurrencyCode"] = "156";
            unifiedRequest.dicOrder["ReceiverAddress"] = "wuhan";
            unifiedRequest.dicOrder["InstallmentMark"] = "0";
            unifiedRequest.dicOrder["WAP_QUIT_URL"] = "";
            unifiedRequest.dicOrder["PC_QR_PAY_MODE"] = "";
            unifiedRequest.dicOrder["PC_QRCODE_WIDTH"] = "";
            unifiedRequest.dicOrder["TIMEOUT_EXPRESS"] = "";
            unifiedRequest.dicOrder["ChildMerchantNo"] = "";
            unifiedRequest.dicOrder["OrderDesc"] = order_desc;
            unifiedRequest.dicOrder["OrderURL"] = "";
            unifiedRequest.dicOrder["OrderDate"] = (DateTime.Today.ToString("yyyy-MM-dd")).Replace('-', '/');//10位长度的日期yyy/MM/dd
            unifiedRequest.dicOrder["OrderTime"] = DateTime.Now.ToString("HH:mm:ss");
            // orderTimeoutDate is the current time plus one day, in yyyyMMddHHmmss form.
            unifiedRequest.dicOrder["orderTimeoutDate"] = DateTime.Now.AddDays(1).ToString("yyyyMMddHHmmss");
            unifiedRequest.dicOrder["LimitPay"] = "";
            Dictionary<String, String> dic = new Dictionary<string, string>();
            dic["SubMerName"] = "测试";
            dic["SubMerId"] = "12345";
            dic["SubMerMCC"] = "0000";
            dic["SubMerchantRemarks"] = "测试";
            dic["ProductID"] = "IP000001";
            dic["ProductName"] = "支付宝支付";
            dic["UnitPrice"] = "1.00";
            dic["Qty"] = "1";
            dic["ProductRemarks"] = "测试商品";
            dic["ProductType"] = "消费类";
            dic["ProductDiscount"] = "0.9";
            dic["ProductExpiredDate"] = "10";
            unifiedRequest.dic.Add(1, dic);
            unifiedRequest.dicRequest["CommodityType"] = "0499";//订单类型
            unifiedRequest.dicRequest["PaymentType"] = "9";//支付类型
            unifiedRequest.dicRequest["PaymentLinkType"] = "1";//支付链接方式
            unifiedRequest.dicRequest["MerchantRemarks"] = "支付宝支付";
            unifiedRequest.dicRequest["NotifyType"] = "0";//通知方式
            unifiedRequest.dicRequest["ResultNotifyURL"] = "http://notify.example:8887/callback/payBackcall"; //入网时报备的后台通知URL
            unifiedRequest.dicRequest["IsBreakAccount"] = "0";//不分账

            Km_Log.WriteLog(" 支付宝支付 传入参数：" + Json.ToJson(unifiedRequest), "", null);
            Km_Log.WriteLog(" 支付宝支付 请求处理中", "", null);
            unifiedRequest.postJSONRequest();


            StringBuilder tbl = new StringBuilder();
            string retcode = JSON.GetKeyValue("ReturnCode");
            string retMsg = JSON.GetKeyValue("ErrorMessage");
            Km_Log.WriteLog(" 支付宝支付 银行返回响应码:" + retcode + ";描述：" + retMsg, "", null);

            if (retcode.Equals("0000"))
            {
                this._auo_param.msg = ("消费成功！");
                _auo_param.CardNo = OutTradeNo;
                path = Km_Log.AppDir + "\\kmprintfile.txt";
                flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                WritePrintFile(path, flowno, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费/ SALE", OutTradeNo);
                if (System.IO.File.Exists(path))
                {
                    _auo_param.PrintFile = path;
                }
                return 1;
            }
            else if (retcode.Equals("AP6419") || retcode.Equals("AP6705") && (retMsg.Contains("SYSTEMERROR") || retMsg.Contains("BANKERROR")))
            {
                int contnum;
                while (true)
                {
                    // The polling contract is the same as in SalePayByWx: 1 succeeds, 0 asks the
                    // operator, and -1 breaks out.
                    contnum = SearchPayState(_auo_param, "消费/Sale", OutTradeNo);
                    if (contnum == 1)//查询支付状态成功
                    {
                        return 1;
                    }

                    if (contnum == 0)//循环
                    {
                        Km_UnionPayInfo getstate = new Km_UnionPayInfo("消费超时60S，订单状态未完成，是否继续查询订单状态？");//弹窗让用户确认是否继续调用
                        getstate.ShowDialog();
                        if (getstate.Returns == "取消")
                        {
                            _auo_param.msg = ("消费失败,消费超时60S!");
                            Km_Log.WriteLog("消费失败,消费超时60S!", "", null);
                            return -1;
                        }
                        Km_Log.WriteLog("消费超时60S,继续查询订单状态!", "", null);
                        continue;
                    }
                    break;
                }

                return -1;
            }//此处是 商户端配置文件中参数设置错误
            else if (retMsg.Contains("商户端配置文件中参数设置错误"))//生成配置文件
            {
                string MerchantID = Ini.ReadString("UNIONPAY", "MerchantID", "");
                string MerchantCertFile = Ini.ReadString("UNIONPAY", "MerchantCertFile", "");
                string MerchantCertPassword = Ini.ReadString("UNIONPAY", "MerchantCertPassword", "");

                CreateWebFile(MerchantID, MerchantCertFile, MerchantCertPassword);
                _auo_param.msg = "配置文件初始化成功，请重新登录程序交易！";
                return -1;
            }
            else
            {
                // The failure text here joins code and message with "错误描述" rather than the form
                // used in SalePayByWx.
                _auo_param.msg = ("消费失败！" + retcode + "错误描述：" + retMsg);
                Km_Log.WriteLog(" 消费失败！" + retcode + "错误描述：" + retMsg, "", null);
                return -1;
            }
        }

        //ImmediatePay掌银支付方式
        private int SalePayByQRPayCode(Km_UnionPayParm auo_param, string Payinfo) 
        {
            
            // Sends an ImmediatePay request for codes that match neither prefix range, putting the
            // code in both QRPayCode and AccountNo. CommodityType is set twice with different
            // values: "0201" in dicOrder and "0499" in dicRequest.
            _auo_param = auo_param;


            //组合订单号
            String OutTradeNo = _auo_param.CashNo.Trim() + _auo_param.OperNo.Trim()
                + System.DateTime.Now.ToString("yyyyMMddHHmmss")//订单号从配置读取 商品描述
                + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

            String subMerId = Ini.ReadString("UNIONPAY", "SubMerchantID", "");//子商户情况下需要此字段
            order_desc = Ini.ReadString("UNIONPAY", "order_desc", "");

            QRPayCode unifiedRequest = new QRPayCode();
            Dictionary<String, String> dic;
            unifiedRequest.dicOrder["QRPayCode"] = Payinfo;
            unifiedRequest.dicOrder["PayTypeID"] = "ImmediatePay";//支付方式
            unifiedRequest.dicOrder["OrderNo"] = OutTradeNo;
            unifiedRequest.dicOrder["OrderAmount"] = _auo_param.SaleMoney.ToString("0.00");
            unifiedRequest.dicOrder["AccountNo"] = Payinfo;
            unifiedRequest.dicOrder["CurrencyCode"] = "156";
            unifiedRequest.dicOrder["OrderDesc"] = order_desc;
            unifiedRequest.dicOrder["OrderDate"] = (DateTime.Today.ToString("yyyy-MM-dd")).Replace('-', '/');//10位长度的日期yyy/MM/dd
            unifiedRequest.dicOrder["OrderTime"] = DateTime.Now.ToString("HH:mm:ss");
            unifiedRequest.dicOrder["CommodityType"] = "0201";
            unifiedRequest.dicOrder["InstallmentMark"] = "0";
            dic = new Dictionary<string, string>();
            dic["SubMerName"] = "测试";
            dic["SubMerId"] = "12345";
            dic["SubMerMCC"] = "0000";
            dic["SubMerchantRemarks"] = "测试";
            dic["ProductID"] = "IP000001";
            dic["ProductName"] = "掌银支付";
            dic["UnitPrice"] = "1.00";
            dic["Qty"] = "1";
            dic["ProductRemarks"] = "测试商品";
            dic["ProductType"] = "消费类";
            dic["ProductDiscount"] = "0.9";
            dic["ProductExpiredDate"] = "10";
            unifiedRequest.dic.Add(1,dic);
            unifiedRequest.dicRequest["PaymentType"] = "A";
            unifiedRequest.dicRequest["PaymentLinkType"] = "1";
            unifiedRequest.dicRequest["NotifyType"] = "0";
            unifiedRequest.dicRequest["ResultNotifyURL"] = "http://notify.example:8887/callback/payBackcall"; //入网时报备的后台通知URL
            unifiedRequest.dicRequest["IsBreakAccount"] = "0";//不分账
            unifiedRequest.dicRequest["CommodityType"] = "0499";

            Km_Log.WriteLog(" 掌银支付 传入参数：" + Json.ToJson(unifiedRequest), "", null);
            Km_Log.WriteLog(" 掌银支付 请求处理中", "", null);
            unifiedRequest.postJSONRequest();


            StringBuilder tbl = new StringBuilder();
            string retcode = JSON.GetKeyValue("ReturnCode");
            string retMsg = JSON.GetKeyValue("ErrorMessage");
            Km_Log.WriteLog(" 掌银支付 银行返回响应码:" + retcode + ";描述：" + retMsg, "", null);

            if (retcode.Equals("0000"))
            {
                this._auo_param.msg = ("消费成功！");
                _auo_param.CardNo = OutTradeNo;
                path = Km_Log.AppDir + "\\kmprintfile.txt";
                flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                WritePrintFile(path, flowno, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费/ SALE", OutTradeNo);
                if (System.IO.File.Exists(path))
                {
                    _auo_param.PrintFile = path;
                }
                return 1;
            }
            else if (retcode.Equals("00") || retcode.Equals("AP6419") || retcode.Equals("AP6705") && (retMsg.Contains("SYSTEMERROR") || retMsg.Contains("BANKERROR")))
            {
                int contnum;
                while (true)
                {
                    contnum = SearchPayState(_auo_param, "消费/Sale", OutTradeNo);
                    if (contnum == 1)//查询支付状态成功
                    {
                        return 1;
                    }
                    if (contnum == 0)//循环
                    {
                        Km_UnionPayInfo getstate = new Km_UnionPayInfo("消费超时60S，订单状态未完成，是否继续查询订单状态？");//弹窗让用户确认是否继续调用
                        getstate.ShowDialog();
                        if (getstate.Returns == "取消")
                        {
                            _auo_param.msg = ("消费失败,消费超时60S!");
                            Km_Log.WriteLog("消费失败,消费超时60S!", "", null);
                            return -1;
                        }
                        Km_Log.WriteLog("消费超时60S,继续查询订单状态!", "", null);
                        continue;
                    }
                    break;
                }

                return -1;
            }//此处是 商户端配置文件中参数设置错误
            else if (retMsg.Contains("商户端配置文件中参数设置错误"))//生成配置文件
            {
                string MerchantID = Ini.ReadString("UNIONPAY", "MerchantID", "");
                string MerchantCertFile = Ini.ReadString("UNIONPAY", "MerchantCertFile", "");
                string MerchantCertPassword = Ini.ReadString("UNIONPAY", "MerchantCertPassword", "");
                CreateWebFile(MerchantID, MerchantCertFile, MerchantCertPassword);
                _auo_param.msg = "配置文件初始化成功，请重新登录程序交易！";
                return -1;
            }
            else
            {
                _auo_param.msg = ("消费失败！" + retcode + "错误描述：" + retMsg);
                Km_Log.WriteLog("消费失败！" + retcode + "错误描述：" + retMsg, "", null);
                return -1;
            }

        }

        //查询订单状态
        private int SearchPayState(Km_UnionPayParm auo_param, string payway, string OrderNo)
        {
            // Polls the order at most 12 times, sleeping 5 seconds before each query, about 60 s
            // in all, and blocks the calling thread while waiting. It returns 1 when Status is 03,
            // 04 or 05, and -1 when a query fails or Status is anything but 01, 02 or P. It
            // returns 0 when all 12 rounds see 01, 02 or P.
            _auo_param = auo_param;
            String subMerId = Ini.ReadString("UNIONPAY", "SubMerchantID", "");//子商户情况下需要此字段

            QueryOrderRequest queryRequest = new QueryOrderRequest();
            // The query always uses PayTypeID "ImmediatePay", whatever channel created the order.
            // ReFundPay uses this method for refund order numbers as well.
            queryRequest.queryRequest["PayTypeID"] = "ImmediatePay";
            queryRequest.queryRequest["OrderNo"] = OrderNo;
            queryRequest.queryRequest["QueryDetail"] = "true";
            //查询次数计算 查询12次 间隔5S
            for (int i=1; i < 13; i++)
            {
                // The sleep comes first, so the first query goes out about 5 s after the call.
                Thread.Sleep(5 * 1000);//sleep5秒

                Km_Log.WriteLog("第" + i.ToString() + "次订单查询 传入参数：" + Json.ToJson(queryRequest), "", null);
                Km_Log.WriteLog("第" + i.ToString() + "次订单查询 请求处理中", "", null);
                queryRequest.postJSONRequest();

                StringBuilder tbl = new StringBuilder();
                string retcode = JSON.GetKeyValue("ReturnCode");
                string retMsg = JSON.GetKeyValue("ErrorMessage");
                Km_Log.WriteLog("第" + i.ToString() + "次订单查询 返回响应码:" + retcode + ";描述：" + retMsg, "", null);

                if (retcode.Equals("0000"))
                {
                    string getorder = JSON.GetKeyValue("Order");
                    Km_Log.WriteLog("第" + i.ToString() + "次订单查询 返回order:" + getorder, "", null);


                    // A successful query carries Order as Base64 text of GB2312 bytes. It is
                    // decoded, logged and loaded with setJsonString, so the next GetKeyValue calls
                    // read fields of the order. A value that is not valid Base64 throws
                    // FormatException, which reaches the catch in UnionPay_Sale or
                    // UnionPay_Return.
                    byte[] bytebase64 = Convert.FromBase64String(getorder);
                    string trxorder = System.Text.Encoding.GetEncoding("gb2312").GetString(bytebase64);
                    Km_Log.WriteLog("第" + i.ToString() + "次订单查询 order解析:" + trxorder, "", null);

                    JSON.setJsonString(trxorder);
                    string action_result = JSON.GetKeyValue("Status");//状态结果
                    // The payway parameter is overwritten with the order's PayTypeID, so the
                    // receipt's trade-type line shows that value rather than the label the caller
                    // passed.
                    payway = JSON.GetKeyValue("PayTypeID");
                    Km_Log.WriteLog("第" + i.ToString() + "次订单查询 状态结果:" + action_result + ";支付方式：" + payway, "", null);
                    // The comparison turns the condition into "True" or "False" text, so the
                    // branch is taken exactly when Status is 03, 04 or 05.
                    if ((action_result == "03" || action_result == "04" || action_result == "05").ToString().Equals("True"))
                    {
                        _auo_param.msg = ("交易成功");
                        // CardNo receives the queried order number. For a refund that is the new
                        // refund order number.
                        _auo_param.CardNo = OrderNo;
                        Km_Log.WriteLog("交易成功！", "", null);
                        path = Km_Log.AppDir + "\\kmprintfile.txt";
                        flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        WritePrintFile(path, flowno, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), payway, OrderNo);
                        if (System.IO.File.Exists(path))
                        {
                            _auo_param.PrintFile = path;
                        }

                        return 1;
                    }
                    else if (!(action_result == "01" || action_result == "02" || action_result == "P"))
                    {
                        _auo_param.msg = ("第" + i + "次查询 订单交易失败！交易状态："+ (action_result));
                        Km_Log.WriteLog("第" + i + "次查询 订单交易失败！交易状态：" + action_result, "", null);
                        return -1;
                    }

                    continue;//循环查询
                }
                else
                {
                    // A query whose return code is not "0000" ends polling at once with -1,
                    // without further rounds.
                    this._auo_param.msg = ("交易失败！" + retcode + "错误描述：" + retMsg);
                    Km_Log.WriteLog("UnionPay_sale 交易失败！" + retcode + "错误描述：" + retMsg, "", null);
                    return -1;
                }
                
            }

            // Reached only when all 12 rounds saw a pending status. Callers treat 0 as the signal
            // to ask the operator whether to keep waiting.
            return 0;//循环查询未成功 前面已经加入提示框 点取消-1 点继续再次调用时可以再次查询
        }

        //退货
        private int ReFundPay(Km_UnionPayParm auo_param, string OrderNo)
        {
            // Sends a refund of the full SaleMoney for OrderNo under a newly built NewOrderNo. On
            // "0000" it polls the new order with SearchPayState and asks the operator after every
            // 60 s round, as the sale methods do. Any other return code fails immediately.
            _auo_param = auo_param;

            //退款订单号必须保持唯一性 商户可以根据自己订单号的规则来生成  
            String cashdesk = _auo_param.CashNo.Trim();
            String operno = _auo_param.OperNo.Trim();
            // NewOrderNo is built like the sale order numbers. Two refunds started in the same
            // second by the same desk and operator with the same flow number would get the same
            // value.
            String OutTradeNo = cashdesk + operno + DateTime.Now.ToString("yyyyMMddHHmmss")//订单号从配置读取 商品描述
                + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);//退款单号要规避重复

            String subMerId = Ini.ReadString("UNIONPAY", "SubMerchantID", "");//子商户情况下需要此字段

            RefundRequest jsonRequest = new RefundRequest();
            // '-' is used and then replaced for the same reason as in the sale requests, giving
            // yyyy/MM/dd on any culture.
            jsonRequest.dicRequest["OrderDate"] = (DateTime.Today.ToString("yyyy-MM-dd")).Replace('-', '/');//10位长度的日期yyyy/MM/dd
            jsonRequest.dicRequest["OrderTime"] = DateTime.Now.ToString("HH:mm:ss");
            jsonRequest.dicRequest["OrderNo"] = OrderNo;
            jsonRequest.dicRequest["NewOrderNo"] = OutTradeNo;
            jsonRequest.dicRequest["CurrencyCode"] = "156";
            jsonRequest.dicRequest["TrxAmount"] = _auo_param.SaleMoney.ToString("0.00");


            Km_Log.WriteLog(" 退款 传入参数:" + Json.ToJson(jsonRequest), "", null);
            Km_Log.WriteLog(" 退款 请求处理中", "", null);
            jsonRequest.postJSONRequest();


            StringBuilder tbl = new StringBuilder();
            string retcode = JSON.GetKeyValue("ReturnCode");
            string retMsg = JSON.GetKeyValue("ErrorMessage");
            Km_Log.WriteLog(" 退款 银行返回响应码:" + retcode + ";描述：" + retMsg, "", null);

            if (retcode.Equals("0000"))
            {
                int contnum;
                while (true)
                {
                    contnum = SearchPayState(_auo_param, "退货/ReFund", OutTradeNo);
                    if (contnum == 1)//查询支付状态成功
                    {
                        // CardNo ends up holding the refund order number, which SearchPayState has
                        // also stored on success.
                        _auo_param.CardNo = OutTradeNo;
                        return 1;
                    }

                    if (contnum == 0)//循环
                    {
                        Km_UnionPayInfo getstate = new Km_UnionPayInfo("退货超时60S，订单状态未完成，是否继续查询订单状态？");//弹窗让用户确认是否继续调用
                        getstate.ShowDialog();
                        if (getstate.Returns == "取消")
                        {
                            _auo_param.msg = ("退货失败,退货超时60S!");
                            Km_Log.WriteLog("退货失败,退货超时60S!", "", null);
                            return -1;
                        }
                        Km_Log.WriteLog("退货超时60S,继续查询订单状态!", "", null);
                        continue;
                    }
                    break;
                }

                return -1;
            }
            else
            {
                this._auo_param.msg = ("退货失败！" + retcode + "错误描述：" + retMsg);
                Km_Log.WriteLog("退货失败！" + retcode + "错误描述：" + retMsg, "", null);
                return -1;
            }

        }

        //打印小票
        public void WritePrintFile(string path,string flowno,string operno,string datetime,string money,string trade_type,string order_no)
        {
            // Builds the receipt text with CRLF line breaks and adds the order-number lines only
            // when order_no is non-empty. money is printed with the value's default ToString, not
            // the two-decimal form used in requests.
            System.Text.StringBuilder stroutprint = new System.Text.StringBuilder();
            stroutprint.Append("           POS签购单           \r\n");
            stroutprint.Append("-------------------------------\r\n");
            stroutprint.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
            stroutprint.Append("日期时间: " + datetime + "\r\n");
            stroutprint.Append("金额: RMB " + money + "\r\n");
            stroutprint.Append("交易类型: " + trade_type + "\r\n");
            if (order_no != "")
            {
                stroutprint.Append("交易订单号：\r\n");
                stroutprint.Append(order_no + "\r\n");
            }
            stroutprint.Append("-------------------------------\r\n");
            stroutprint.Append("            仅供参考             \r\n");

            // Encoding.Default is the system ANSI code page on .NET Framework, so the Chinese
            // receipt text is written in that code page rather than UTF-8.
            byte[] info = System.Text.Encoding.Default.GetBytes(stroutprint.ToString());//小票需要默认编码

            // FileMode.Create replaces any existing file at path, so kmprintfile.txt only ever
            // holds the latest receipt.
            FileStream filestrmDebug = new FileStream(path, FileMode.Create, FileAccess.Write);
            filestrmDebug.Write(info, 0, info.Length);
            filestrmDebug.Close(); 
        }

        //创建配置文件 此DLL配置主要是 商户代码 和商户密钥和证书 输入对即可通讯
        private int CreateWebFile(string MerchantID, string MerchantCertFile, string MerchantCertPassword)
        {
            // Assembles a complete application configuration for the trustpay client. The
            // connection, certificate-store and log4net sections are fixed, and only MerchantID,
            // MerchantCertFile and MerchantCertPassword come from the arguments. Those three are
            // concatenated without escaping, so a value containing a double quote, '<' or '&'
            // yields invalid XML. The runtime section points Newtonsoft.Json binding and probing
            // at the UnionDLL folder.
            string str = "<?xml version =\"1.0\"?>\r\n<!--\r\n  有关如何配置 ASP.NET 应用程序的详细信息，请访问\r\n  http://go.microsoft.com/fwlink/?LinkId=169433\r\n  -->\r\n" +
            "<configuration>\r\n  <configSections>\r\n    <section name=\"log4net\" type=\"log4net.Config.Log4NetConfigurationSectionHandler, log4net\"/>\r\n  </configSections>\r\n  <system.web>\r\n    <globalization responseEncoding=\"gb2312\" requestEncoding=\"gb2312\"/>\r\n" +
            "    <compilation debug=\"true\" targetFramework=\"4.0\"/>\r\n    <pages controlRenderingCompatibilityVersion=\"3.5\" clientIDMode=\"AutoID\">\r\n      <namespaces>\r\n        <add namespace=\"com.abc.trustpay.client\"/>\r\n      </namespaces>\r\n" +
            "    </pages>\r\n  </system.web>\r\n  <appSettings>\r\n    <!--\r\n    #===============================================================================\r\n    # 网上支付平台系统配置段 - 生产环境 - 请勿更改                      \r\n" +
            "    #===============================================================================\r\n    #网上支付平台通讯方式（http / https）\r\n    -->\r\n    <add key=\"TrustPayConnectMethod\" value=\"https\"/>\r\n    <!--#网上支付平台服务器名-->\r\n    <add key=\"TrustPayServerName\" value=\"pay.abchina.com\"/>\r\n " +
            "   <!--#网上支付平台交易端口-->\r\n    <add key=\"TrustPayServerPort\" value=\"443\"/>\r\n    <!--#网上支付平台接口特性-->\r\n    <add key=\"TrustPayNewLine\" value=\"2\"/>\r\n    <!--#网上支付平台交易网址-->\r\n    <add key=\"TrustPayTrxURL\" value=\"/ebus/trustpay/ReceiveMerchantTrxReqServlet\"/>\r\n " +
            "   <!--#商户通过浏览器提交网上支付平台交易网址-->\r\n    <add key=\"TrustPayIETrxURL\" value=\"https://pay.abchina.com/ebus/trustpay/ReceiveMerchantIERequestServlet\"/>\r\n    <!--#代理配置信息，商户如果通过代理地址访问银行支付平台的需配置-->\r\n    <add key=\"ProxyIP\" value=\"\"/>\r\n " +
            "   <add key=\"ProxyPort\" value=\"\"/>\r\n    <!--\r\n    #==========================================================================================\r\n    # 网上支付平台系统配置段 - 生产环境 - 更改证书存放路径，使其和本地存放路径相匹配（绝对路径）\r\n" +
            "    #==========================================================================================\r\n    -->\r\n\t<!--#网上支付平台证书存放路径 例如D:\\EBUS\\CertInfo\\TrustPay.cer -->\r\n    <add key=\"TrustPayCertFile\" value=\"C:\\CertInfo\\prod\\TrustPay.cer\" />\r\n " +
            "   <!--#农行根证书文件存放路径 如D:\\EBUS\\CertInfo\\abc.truststore -->\r\n    <add key=\"TrustStoreFile\" value=\"C:\\CertInfo\\prod\\abc.truststore\"/>\r\n    <!--#农行根证书文件密码 不要修改-->\r\n" +
            "    <add key=\"TrustStorePassword\" value=\"changeit\"/>\r\n    <!--\r\n    #==============================================================================\r\n    # 商户资料段 (请更改)                                                                  \r\n" +
            "    #==============================================================================   \r\n    -->\r\n    <!--#商户代码 -->\r\n    <add key=\"MerchantID\" value=\"" + MerchantID + "\"/>\r\n    " +
            "<!--#商户通过浏览器提交网上支付平台交易失败网址 如http://www.abc.china/ErrorPage.aspx -->\r\n    <add key=\"MerchantErrorURL\" value=\"https://pay.abchina.com/ebus/MerchantIEFailure.aspx\"/>\r\n   " +
            " <!--\r\n    #==============================================================================\r\n    # 商户系统配置段 (请更改)                                                             \r\n    #==============================================================================\r\n" +
            "    #交易日志开关（true: 表示写日志， false: 表示不写日志）\r\n    #如果为true，需要填写 #交易日志文件存放位置\r\n    -->\r\n    <add key=\"EnableLog\" value=\"true\"/>\r\n    <!--\r\n    #证书储存媒体\r\n" +
            "    #0: File\r\n    #1: Hardware\r\n    -->\r\n    <add key=\"MerchantKeyStoreType\" value=\"0\"/>\r\n    <!--#商户证书储存目录档名（当KeyStoreType=0时，必输设定）如D:\\EBUS\\CertInfo\\103881909990701.pfx -->\r\n    <add key=\"MerchantCertFile\" value=\"" + MerchantCertFile + "\"/>\r\n    <!--#商户私钥加密密码（当KeyStoreType0时，必输设定）-->\r\n    <add key=\"MerchantCertPassword\" value=\"" + MerchantCertPassword + "\"/>\r\n    <!--#Sign Server地址（当KeyStoreType=1时，必输设定）-->\r\n    <add key=\"SignServerIP\" value=\"提示：如果使用签名服务器，dIP\"/>\r\n    <!--#Sign Server端口（当KeyStoreType=1时，必输设定）-->\r\n    <add key=\"SignServerPort\" value=\"提示：如果使用签名服务器，请在此设定签名服务器的端口号\"/>\r\n" +
            "    <!--#Sign Server密码（当KeyStoreType=1时，选择设定）-->\r\n    <add key=\"SignServerPassword\" value=\"提示：如果使用签名服务器，请在此设定签名服务器的密码\"/>\r\n    <!--   \r\n    #===============================================================================\r\n    -->\r\n  </appSettings>\r\n" +
            "  <!--   \r\n    #===============================================================================\r\n    # 网上支付平台日志配置段 - 生产环境 - 请更改交易日志文件\r\n    #===============================================================================\r\n    -->\r\n" +
            "  <log4net>\r\n    <appender name=\"LogFileAppender\" type=\"log4net.Appender.RollingFileAppender\">\r\n      <!--#交易日志 如D:\\log\\log.txt -->\r\n      <param name=\"File\" value=\"C:\\log\\log.txt\"/>\r\n" +
            "      <param name=\"AppendToFile\" value=\"true\"/>\r\n      <param name=\"MaxSizeRollBackups\" value=\"10\"/>\r\n      <param name=\"MaximumFileSize\" value=\"10000000\"/>\r\n      <param name=\"RollingStyle\" value=\"Size\"/>\r\n" +
            "      <param name=\"StaticLogFileName\" value=\"true\"/>\r\n      <layout type=\"log4net.Layout.PatternLayout\">\r\n        <param name=\"Header\" value=\"[Header]\"/>\r\n        <param name=\"Footer\" value=\"[Footer]\"/>\r\n" +
            "        <param name=\"ConversionPattern\" value=\"%d [%t] %-5p %c [%x] - %m%n\" />\r\n" +
            "      </layout>\r\n    </appender>\r\n    <logger name=\"LogWriter\">\r\n      <level value=\"ALL\"/>\r\n    </logger>\r\n    <root>\r\n      <level value=\"ALL\"/>\r\n" +
            "      <appender-ref ref=\"LogFileAppender\"/>\r\n    </root>\r\n  </log4net>\r\n   <runtime>\r\n  <assemblyBinding xmlns=\"urn:schemas-microsoft-com:asm.v1\">\r\n     <dependentAssembly>\r\n " +
            "           <assemblyIdentity name=\"Newtonsoft.Json\"/>\r\n            <codeBase version=\"4.0.0.0\" href=\"UnionDLL\\Newtonsoft.Json.dll\"/>\r\n            <codeBase version=\"9.0.0.0\" href=\"Newtonsoft.Json.dll\"/>\r\n    </dependentAssembly>\r\n" +
            "    <probing privatePath=\"UnionDLL\"/>\r\n  </assemblyBinding>\r\n  </runtime>\r\n</configuration>";

            // An existing km_unionpay_c.exe.config is deleted before the new one is written, and
            // both steps are logged under "UnionPay".
            if (File.Exists(Km_Log.AppDir + "\\km_unionpay_c.exe.config"))
            {
                Km_Log.WriteLog("UnionPay", "删除配置文件", null);
                File.Delete(Km_Log.AppDir + "\\km_unionpay_c.exe.config");
            }

            Km_Log.WriteLog("UnionPay", "生成配置文件", null);
            
            // The text is trimmed and written as UTF-8, which matches XML's default since the
            // declaration names no encoding. The method returns 1 whenever it does not throw, and
            // none of its callers look at the result.
            byte[] buff = System.Text.Encoding.UTF8.GetBytes(str.ToString().Trim());
            FileStream fs = new FileStream(Km_Log.AppDir + "\\km_unionpay_c.exe.config", FileMode.Create, FileAccess.Write);
            fs.Write(buff, 0, buff.Length);
            fs.Close();
            return 1;
        }

       
    }
}

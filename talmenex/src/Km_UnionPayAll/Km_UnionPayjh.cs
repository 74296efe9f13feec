/*
 * Runs QR-code sales, order cancels and refunds for a payment gateway and reports each outcome as
 * 1 or -1, with operator text in the shared parameter object's msg. The sale reads merchant
 * settings from the UNIONPAY section of kmjxc.ini and opens a settings dialog if any are missing.
 * It then gets a scanned code from a dialog and sends the request, encrypted by
 * CCBPayUtil.makeCCBParam, in the URL of a POST to the gateway. A pending reply is polled with
 * query requests. The refund posts GB18030 XML to a local client at Ip:Port through DoSend and
 * reads the result with XMLDeserialize. Both write a receipt file through WritePrintFile on
 * success.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;


using System.Net;
using System.Web;

using Newtonsoft.Json;
using System.Xml;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using CCB_B2CPay_Util;


namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Overrides the base class's sale and return entry points; each exit sets _auo_param.msg
    /// before returning.
    /// </summary>
    public class Km_UnionPayjh : Km_UnionPayClass        //建行龙支付外联平
    {
        /// <summary>
        /// Set at the start of UnionPay_Sale and UnionPay_Return; OrderCancel only writes msg into
        /// it, so on a fresh instance one of those two must have run first.
        /// </summary>
        private Km_UnionPayParm _auo_param;
        /// <summary>
        /// Handed to the settings dialog so it works on the same file that Ini reads; both paths
        /// come from the current working directory.
        /// </summary>
        public string IniFileStr = Environment.CurrentDirectory + "\\kmjxc.ini";

        /// <summary>
        /// Settings are read again on every call, so values saved by the dialog apply without
        /// restarting.
        /// </summary>
        private Km_IniFile Ini = new Km_IniFile(Environment.CurrentDirectory + "\\kmjxc.ini");

        /// <summary>
        /// Used for sale, polling and cancel; the return path builds its own local URL from Ip and
        /// Port instead.
        /// </summary>
        private string url = "https://ibsbjstar.ccb.com.cn/CCBIS/B2CMainPlat_00_BEPAY";

        /// <summary>
        /// Filled from the pubKey setting at the start of the sale and OrderCancel, then passed to
        /// makeCCBParam; CheckSign also reads this field.
        /// </summary>
        private string pubKey = "";
        /// <summary>
        /// Default that Ini.ReadString returns for pubKey when the setting has no value.
        /// </summary>
        private string Key = "30819d300d06092a864886f70d010101050003818b0030818702818100a360b11fb191c58c7f3c0007bdb601ec9ce0a7f57a0a73b58bc32e02fea8eb8680c34655f138b61420d8a20421731dd7a7b92c072327edf352d64b51b4f49797afbb2da4fcb177fa48a2ef87f572327c58b077832d97d9120b164a031d649f8c570e7b56216142c2abdfaea1caa6fd94d01a017d059b71ec29f3e06f4cd4a6ff020111";
        /// <summary>
        /// Paired by index with iniKeys: iniLabels[i] is the caption shown for setting iniKeys[i],
        /// so both arrays must keep the same length and order.
        /// </summary>
        private string[] iniLabels = new string[4] { "公钥", "商户号", "分行号", "柜台号" };
        private string[] iniKeys = new string[4] { "pubKey", "MERCHANTID", "BRANCHID", "POSID" };
        /// <summary>
        /// Same index pairing for the six settings the return path needs to reach the local client.
        /// </summary>
        private string[] clientIniLabels = new string[6] { "IP地址", "端口", "操作员号", "密码", "商户号", "分行号" };
        private string[] clientIniKeys = new string[6] { "Ip", "Port", "USER_ID", "PASSWORD", "MERCHANTID", "BRANCHID" };
        //        银联交易 成功：Y 失败：N 不明确：U
        //二维码交易 继续轮询：C  成功：Y 失败：N 不明确：U
        //                                返回为 C  在 WAITTIME 后再进行下一次轮循查询，即进行下次轮循查询操作间隔时间为 WAITTIME

        #region  建行龙支付外联

        /// <summary>
        /// 建行龙支付外联平台 扫码消费
        /// </summary>
        /// <param name="auo_param">消费参数</param>
        /// <returns>1：消费成功 -1：消费失败</returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            // Stored first so every exit, including the early ones below, can write its message
            // into the caller's object.
            this._auo_param = auo_param;
            // MobilePay must parse as an integer; a value below 2 stops the sale before any
            // setting is read, and a non-numeric value throws here, outside the try block.
            if (int.Parse(this._auo_param.MobilePay) < 2)
            {
                this._auo_param.msg = "请开通微信支付宝权限！";
                return -1;
            }

            //获取配置信息
            pubKey = Ini.ReadString("UNIONPAY", "pubKey", Key);
            string MERCHANTID = Ini.ReadString("UNIONPAY", "MERCHANTID", "");
            string BRANCHID = Ini.ReadString("UNIONPAY", "BRANCHID", "");
            string ORDERID = "";
            // Cash register number, a 14-digit local timestamp, then the last six digits of FlowNo
            // left-padded with zeros. Example: FlowNo "42" gives "00000042", length 8, so
            // Substring(2, 6) is "000042". A longer FlowNo keeps only its last six digits. Every
            // polling request reuses this ORDERID.
            ORDERID = _auo_param.CashNo + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + this._auo_param.FlowNo).Substring(("000000" + this._auo_param.FlowNo).Length - 6, 6);
            string POSID = Ini.ReadString("UNIONPAY", "POSID", "");

            // If any merchant setting is missing, the settings dialog is shown so the values can
            // be entered. The sale goes on only when the dialog's ReTurn is empty. The local
            // variables read above are then read again from the settings file.
            if (pubKey == "" || MERCHANTID == "" || BRANCHID == "" || POSID == "")
            {
                Km_UnionPayMsgInfo saleinfo1111 = new Km_UnionPayMsgInfo(auo_param, this.IniFileStr, this.iniLabels, this.iniKeys, "");
                saleinfo1111.ShowDialog();
                if (saleinfo1111.ReTurn != "")
                {
                    _auo_param.msg = saleinfo1111.ReTurn;
                    return -1;
                }
                pubKey = Ini.ReadString("UNIONPAY", "pubKey", Key);
                MERCHANTID = Ini.ReadString("UNIONPAY", "MERCHANTID", "");
                BRANCHID = Ini.ReadString("UNIONPAY", "BRANCHID", "");
                POSID = Ini.ReadString("UNIONPAY", "POSID", "");
            }


            //微信支付宝非商户扫码消费

            Km_UnionPayMessage shuaka = new Km_UnionPayMessage("正在进行银联支付...");
            // Non-modal progress window; each return path after this point closes it, so any new
            // exit added below must also call shuaka.Close().
            shuaka.Show();

            string qrcode;//条码支付 扫码的二维码串 用于微信和支付宝扫码付款

            // Dialog in mode "W"; its Returns is the scanned payment code, and an empty string is
            // taken as the operator cancelling.
            Km_UnionPaywayInfo saleinfo = new Km_UnionPaywayInfo("W");
            saleinfo.ShowDialog();
            qrcode = saleinfo.Returns;            
            if (qrcode == "")
            {
                shuaka.Close();
                this._auo_param.msg = "取消微信支付宝消费操作！";
                return -1;
            }
             
            Km_Log.WriteLog("地址 ==> " + url, "", null);
            // reqParam2 is sent unencrypted in the URL to identify the merchant; param2 carries
            // the full request and is only sent in encrypted form.
            string reqParam2 = "MERCHANTID=" + MERCHANTID + "&POSID=" + POSID + "&BRANCHID=" + BRANCHID + "";
            // PAY100 is the sale code; AMOUNT is SaleMoney's default string form, and unused
            // fields are still sent with empty values.
            string param2 = "MERFLAG=1&MERCHANTID=" + MERCHANTID + "&POSID=" + POSID +
                               "&TERMNO1=&TERMNO2=&BRANCHID=" + BRANCHID + "&ORDERID=" + ORDERID + "&QRCODE=" + qrcode.Trim() + "&AMOUNT=" + this._auo_param.SaleMoney + "" +
                               "&TXCODE=PAY100&PROINFO=&REMARK1=&REMARK2=&SMERID=&SMERNAME=&SMERTYPEID=&SMERTYPE=&TRADECODE=&TRADENAME=&SMEPROTYPE=&PRONAME=" ?? "";

            Km_Log.WriteLog("待加密参数串" + param2, "", null);
            
            // Turns the plain field list into the single ccbParam value using pubKey, which is
            // then appended to the URL unchanged.
            string ccbParam = new CCBPayUtil().makeCCBParam(param2, pubKey);
            Km_Log.WriteLog("加密返回串" + ccbParam, "", null);
           

            string fulurl = url + "?" + reqParam2 + "&ccbParam=" + ccbParam;
            Km_Log.WriteLog("消费访问地址：" + fulurl, "", null);

            try
            {
                RequestHelper helper = new RequestHelper();
                // POST with an empty body; all request data travels in the query string.
                string returnStr = helper.SendDataByPost(fulurl, "", "application/json", "application/json");//获取外联返回值 
                Km_Log.WriteLog("UnionPay_sale 银行返回=====>：" + returnStr, "", null);

                // RESULT letters: Y success, N failure, U unknown, Q pending and to be polled.
                // QRCODETYPE and ORDERID from this first reply feed the polling requests and the
                // receipt.
                JHPayReslutInfo info = JsonConvert.DeserializeObject<JHPayReslutInfo>(returnStr);
                string QRCODETYPE = info.QRCODETYPE;
                string retOrderId = info.ORDERID;
                Km_Log.WriteLog("返回的交易类型:" + QRCODETYPE + ";订单号:" + retOrderId, "", null);

                if (info.RESULT == "Y")
                {
                    shuaka.Close();
                    this._auo_param.msg = "消费成功";
                    Km_Log.WriteLog("UnionPay_sale 消费成功！", "", null);

                    string filename = "";
                    string printflowno = "";

                    // The receipt file is overwritten on each success, and PrintFile is set only
                    // if the file exists after writing.
                    filename = Km_Log.AppDir + "\\ kmprintfile.txt";
                    printflowno = ("000000" + this._auo_param.FlowNo).Substring(("000000" + this._auo_param.FlowNo).Length - 6, 6);
                    WritePrintFile(filename, printflowno, this._auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), this._auo_param.SaleMoney.ToString(), "消费/ SALE", retOrderId);
                    if (File.Exists(filename))
                    {
                        this._auo_param.PrintFile = filename;
                    }

                    return 1;
                }
                else if (info.RESULT == "N")
                {
                    shuaka.Close();
                    this._auo_param.msg = "消费失败！" + info.ERRCODE + "错误描述：" + info.ERRMSG;
                    Km_Log.WriteLog("UnionPay_sale 消费失败！" + info.ERRCODE + "错误描述：" + info.ERRMSG, "", null);
                    return -1;
                }
                else if (info.RESULT == "U")
                {
                    shuaka.Close();
                    this._auo_param.msg = "消费返回结果不确定！" + info.ERRCODE + "错误描述：" + info.ERRMSG;
                    Km_Log.WriteLog("UnionPay_sale 消费返回结果不确定！" + info.ERRCODE + "错误描述：" + info.ERRMSG, "", null);
                    return -1;
                }
                else if (info.RESULT == "Q")
                {
                    // First wait is WAITTIME seconds from the reply, or 5 seconds when it is
                    // empty; a non-numeric WAITTIME throws and ends in the catch block with -1.
                    if (info.WAITTIME != "")
                    {
                        System.Threading.Thread.Sleep(Convert.ToInt32(info.WAITTIME) * 1000);
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(5000);
                    }

                    // Up to 12 PAY101 queries, with QRYTIME carrying the attempt number 1 to 12.
                    // Each pending reply sleeps before the next try, the twelfth included, and
                    // when all twelve stay pending the sale is reported as failed.
                    for (int i = 1; i < 13; i++)
                    {
                        string param22 = "MERFLAG=1&MERCHANTID=" + MERCHANTID + "&POSID=" + POSID +
                                          "&BRANCHID=" + BRANCHID + "&ORDERID=" + ORDERID + "&QRYTIME=" + i + "&QRCODETYPE=" + QRCODETYPE + "&TXCODE=PAY101";

                        Km_Log.WriteLog("第" + i.ToString() + "次轮询待加密参数串" + param22, "", null);

                        // Each query is encrypted separately, while reqParam2 stays the same for
                        // every attempt.
                        string ccbParam22 = new CCBPayUtil().makeCCBParam(param22, pubKey);
                        Km_Log.WriteLog("第" + i.ToString() + "次轮询加密返回串" + ccbParam22, "", null);

                        string fulurl22 = url + "?" + reqParam2 + "&ccbParam=" + ccbParam22;
                        Km_Log.WriteLog("第" + i.ToString() + "次轮询地址访问：" + fulurl22, "", null);

                        RequestHelper helper22 = new RequestHelper();
                        string returnStr22 = helper22.SendDataByPost(fulurl22, "", "application/json", "application/json");//获取外联返回值 
                        Km_Log.WriteLog("第" + i.ToString() + "次轮询 银行返回=====>：" + returnStr22, "", null);

                        // Polling replies use their own result type but the same Y, N, U and Q
                        // letters.
                        JHSearchReslutInfo info22 = JsonConvert.DeserializeObject<JHSearchReslutInfo>(returnStr22);

                        if (info22.RESULT == "Y")
                        {
                            shuaka.Close();
                            this._auo_param.msg = "消费成功";
                            Km_Log.WriteLog("第" + i.ToString() + "次轮询消费成功！", "", null);
                            string filename = Km_Log.AppDir + "\\ kmprintfile.txt";
                            string printflowno = ("000000" + this._auo_param.FlowNo).Substring(("000000" + this._auo_param.FlowNo).Length - 6, 6);
                            // The receipt carries retOrderId from the first reply, not a value
                            // from this polling reply.
                            WritePrintFile(filename, printflowno, this._auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), this._auo_param.SaleMoney.ToString(), "消费/ SALE", retOrderId);
                            if (File.Exists(filename))
                            {
                                this._auo_param.PrintFile = filename;
                            }

                            return 1;
                        }
                        else if (info22.RESULT == "N")
                        {
                            shuaka.Close();
                            this._auo_param.msg = "消费失败！" + info22.ERRCODE + "错误描述：" + info22.ERRMSG;
                            Km_Log.WriteLog("第" + i.ToString() + "次轮询消费失败！" + info22.ERRCODE + "错误描述：" + info22.ERRMSG, "", null);
                            return -1;
                        }
                        else if (info22.RESULT == "U")
                        {
                            shuaka.Close();
                            this._auo_param.msg = "消费返回结果不确定！" + info22.ERRCODE + "错误描述：" + info22.ERRMSG;
                            Km_Log.WriteLog("第" + i.ToString() + "次轮询消费返回结果不确定！" + info22.ERRCODE + "错误描述：" + info22.ERRMSG, "", null);
                            return -1;
                        }
                        else if (info22.RESULT == "Q" && !string.IsNullOrEmpty(info22.WAITTIME))
                        {
                            System.Threading.Thread.Sleep(Convert.ToInt32(info22.WAITTIME) * 1000);
                        }
                        else
                        {
                            System.Threading.Thread.Sleep(5000);
                        }
                    }
                    shuaka.Close();
                    this._auo_param.msg = "消费超时60S，消费失败！";
                    return -1;
                }
                else
                {
                    shuaka.Close();
                    this._auo_param.msg = "消费返回的结果异常：" + info.RESULT;
                    Km_Log.WriteLog("消费返回的结果异常：" + info.RESULT, "", null);
                    return -1;
                }


            }
            catch (Exception errsale)
            {
                // Catches network, JSON and WAITTIME parse errors from any step above; the
                // exception text is shown to the operator.
                shuaka.Close();
                string errstrsale = "UnionPay_sale 返回数据：异常:" + errsale.Message.ToString();
                Km_Log.WriteLog(errstrsale, "", null);
                this._auo_param.msg = "提示:" + errstrsale;
                return -1;
            }
        }


        //交易码    交易名称    交易用途
        //PAY103   交易取消 用于条码支付交易取消,撤销,（输入原来的【QRCODETYPE，ORDERID】，取消支付宝，微信扫码支付返回交易成功后两次轮询交易成功的订单）
        public int OrderCancel(string QRCODETYPE, string ORDERID)     //退货，取消
        {

            //获取配置信息
            pubKey = Ini.ReadString("UNIONPAY", "pubKey", Key);
            // Reads the same settings as the sale but shows no dialog when they are missing, so
            // empty values are sent as they are.
            string MERCHANTID = Ini.ReadString("UNIONPAY", "MERCHANTID", "");
            string BRANCHID = Ini.ReadString("UNIONPAY", "BRANCHID", "");
            string POSID = Ini.ReadString("UNIONPAY", "POSID", "");


            Km_Log.WriteLog("地址 ==> " + url, "", null);

            string reqParam2 = "MERCHANTID=" + MERCHANTID + "&POSID=" + POSID + "&BRANCHID=" + BRANCHID + "";

            // PAY103 cancels by the original ORDERID and QRCODETYPE, which the caller must supply
            // from an earlier sale.
            string param2 = "MERFLAG=1&MERCHANTID=" + MERCHANTID + "&POSID=" + POSID +
                                       "&TERMNO1=&TERMNO2=&BRANCHID=" + BRANCHID + "&ORDERID=" + ORDERID + "&QRCODETYPE=" + QRCODETYPE + "" +
                                       "&TXCODE=PAY103" ?? "";

            Km_Log.WriteLog("取消订单 待加密参数串" + param2, "", null);
            
            string ccbParam = new CCBPayUtil().makeCCBParam(param2, pubKey);

            Km_Log.WriteLog("取消订单 加密返回串" + ccbParam, "", null);

            string fulurl = url + "?" + reqParam2 + "&ccbParam=" + ccbParam;
            Km_Log.WriteLog("取消订单访问地址：" + fulurl, "", null);


            try
            {
                RequestHelper helper = new RequestHelper();
                string returnStr = helper.SendDataByPost(fulurl, "", "application/json", "application/json");//获取外联返回值 
                Km_Log.WriteLog("取消订单 银行返回=====>：" + returnStr, "", null);

                // Only RESULT Y counts as cancelled; N, U and any other letter return -1 with the
                // error code and text.
                JHCancleReslutInfo info = JsonConvert.DeserializeObject<JHCancleReslutInfo>(returnStr);

                if (info.RESULT == "Y")
                {
                    this._auo_param.msg = "取消订单成功";
                    Km_Log.WriteLog(" 取消订单成功！", "", null);
                    return 1;
                }
                else if (info.RESULT == "N")
                {
                    this._auo_param.msg = "取消订单失败！" + info.ERRCODE + "错误描述：" + info.ERRMSG;
                    Km_Log.WriteLog("取消订单失败！" + info.ERRCODE + "错误描述：" + info.ERRMSG, "", null);
                    return -1;
                }
                else if (info.RESULT == "U")
                {
                    this._auo_param.msg = "取消订单撤销返回结果不确定！" + info.ERRCODE + "错误描述：" + info.ERRMSG;
                    Km_Log.WriteLog("取消订单返回结果不确定！" + info.ERRCODE + "错误描述：" + info.ERRMSG, "", null);
                    return -1;
                }
                else
                {
                    this._auo_param.msg = "取消订单返回的结果异常：" + info.RESULT;
                    Km_Log.WriteLog("取消订单返回的结果异常：" + info.RESULT, "", null);
                    return -1;
                }


            }
            catch (Exception errsale)
            {
                string errstrsale = "取消订单返回数据：异常:" + errsale.Message.ToString();
                Km_Log.WriteLog(errstrsale, "", null);
                this._auo_param.msg = "提示:" + errstrsale;
                return -1;
            }
        }
               

        #endregion


        #region 建行
        /// <summary>
        /// 建行龙支付外联平台 扫码退货
        /// </summary>
        /// <param name="auo_param">退货参数</param>
        /// <returns>1：退货成功 -1：退货失败</returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            this._auo_param = auo_param;
            // Same permission check as the sale, with the same throw on a non-numeric MobilePay.
            if (int.Parse(this._auo_param.MobilePay) < 2)
            {
                this._auo_param.msg = "请开通微信支付宝权限！";
                return -1;
            }

            // The refund goes over plain HTTP to a client at Ip:Port, not to the gateway URL, and
            // sends operator id and password inside the XML.
            string Ip = Ini.ReadString("UNIONPAY", "Ip", "");
            string port = Ini.ReadString("UNIONPAY", "Port", "");

            // 14-digit local timestamp used as the request serial number.
            string REQUEST_SN = DateTime.Now.ToString("yyyyMMddHHmmss");           //请求序列号 YYYYMMDDHHMMSS

            string USER_ID = Ini.ReadString("UNIONPAY", "USER_ID", "");        //操作员
            string PASSWORD = Ini.ReadString("UNIONPAY", "PASSWORD", "");        //密码
            string CUST_ID = Ini.ReadString("UNIONPAY", "MERCHANTID", "");       // 商户号
            string BRANCHID = Ini.ReadString("UNIONPAY", "BRANCHID", "");

            if (Ip == "" || port == "" || USER_ID == "" || PASSWORD == "" || CUST_ID == "" || BRANCHID == "")
            {
                Km_UnionPayMsgInfo saleinfo1111 = new Km_UnionPayMsgInfo(auo_param, this.IniFileStr, this.clientIniLabels, this.clientIniKeys, "注意：ip和地址需要与外联平台客户端的ip和地址一致！");
                saleinfo1111.ShowDialog();
                if (saleinfo1111.ReTurn != "")
                {
                    _auo_param.msg = saleinfo1111.ReTurn;
                    return -1;
                }
            }

            //服务器地址
            string url = "http://" + Ip + ":" + port;
            // This local url hides the gateway field for the rest of the method.
            Km_Log.WriteLog("获取外联平台地址 ==> " + url, "", null);


            #region 输入退款信息 输入文本读取
            // RetType is set only while the form is open and is cleared afterwards, whether or not
            // the operator confirms.
            this._auo_param.RetType = "退货";
            // An empty Returns means the operator cancelled; otherwise OrgSerialNo holds the
            // original order number sent as ORDER.
            Km_UnionRetMemoBankForm_new frmRet = new Km_UnionRetMemoBankForm_new(auo_param, "订单号_23/");
            frmRet.ShowDialog();
            this._auo_param.RetType = "";
            if (frmRet.Returns == "")
            {
                this._auo_param.msg = "取消银联退货交易操作";
                return -1;
            }

            string orderNo = frmRet.OrgSerialNo;
            #endregion


            // 5W1004 refund request with REFUND_CODE 01 and MONEY set to the full SaleMoney; the
            // signature elements are sent empty.
            string xml1 = "<?xml version=\"1.0\" encoding=\"GB2312\" standalone=\"yes\" ?>" +
                        "<TX>" +
                        "<REQUEST_SN>" + REQUEST_SN + "</REQUEST_SN>" +
                        "<CUST_ID>" + CUST_ID + "</CUST_ID>" +
                        "<USER_ID>" + USER_ID + "</USER_ID>" +
                        "<PASSWORD>" + PASSWORD + "</PASSWORD>" +
                        "<TX_CODE>5W1004</TX_CODE>" +
                        "<LANGUAGE>CN</LANGUAGE>" +
                        "<TX_INFO>" +
                        "<MONEY>" + this._auo_param.SaleMoney + "</MONEY>" +
                        "<ORDER>" + orderNo + "</ORDER>" +
                        "<REFUND_CODE>01</REFUND_CODE>" +
                        "</TX_INFO>" +
                        "<SIGN_INFO>" +
                        "</SIGN_INFO>" +
                        "<SIGNCERT>" +
                        "</SIGNCERT>" +
                        " </TX> "

              ?? "";

            // Only the logged copy has the password masked; the unmasked xml1 is what gets sent.
            string xmlLog = xml1.Replace("<PASSWORD>" + PASSWORD + "</PASSWORD>", "<PASSWORD>******</PASSWORD>");
            Km_Log.WriteLog("退货 传入xml：" + xmlLog, "", null);




            try
            {
                RequestHelper helper = new RequestHelper();
                // DoSend returns the exception text instead of throwing on a network error, so
                // that text reaches XMLDeserialize, where LoadXml throws and control lands in the
                // catch below.
                string returnStr = DoSend(url, xml1);//获取外联返回值 
                Km_Log.WriteLog("UnionPay_Return 银行返回=====>：" + returnStr, "", null);

                // Only RETURN_CODE 000000 counts as success, and RETURN_MSG supplies the failure
                // text; a missing node makes InnerText throw into the catch.
                string errorcode = XMLDeserialize(returnStr, "/TX/RETURN_CODE");
                string retcode = XMLDeserialize(returnStr, "/TX/RETURN_MSG");

                Km_Log.WriteLog("返回码解析结果：retcode=" + errorcode + ";retmsg=" + retcode, "", null);


                if (errorcode == "000000")
                {
                    this._auo_param.msg = "退货成功";
                    string filename = Km_Log.AppDir + "\\ kmprintfile.txt";
                    string printflowno = ("000000" + this._auo_param.FlowNo).Substring(("000000" + this._auo_param.FlowNo).Length - 6, 6);
                    // A refund receipt passes no order number, so WritePrintFile leaves that line
                    // out.
                    WritePrintFile(filename, printflowno, this._auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), this._auo_param.SaleMoney.ToString(), "退货/ RETURN","");
                    if (File.Exists(filename))
                    {
                        this._auo_param.PrintFile = filename;
                    }

                    return 1;
                }
                else
                {
                    this._auo_param.msg = "退货失败！返回码:" + errorcode + "错误描述：" + retcode;
                    Km_Log.WriteLog("退货失败！返回码:" + errorcode + "错误描述：" + retcode, "", null);
                    return -1;
                }


            }
            catch (Exception errsale)
            {
                string errstrsale = "UnionPay_Return 返回数据：异常:" + errsale.Message.ToString();
                Km_Log.WriteLog(errstrsale, "", null);
                this._auo_param.msg = "提示:" + errstrsale;
                return -1;
            }
        }


        #endregion





        /// <summary>
        /// Builds a fixed receipt layout with CRLF line breaks and adds the order line only when
        /// OrderNo is not empty; FileMode.Create replaces any existing file at path.
        /// </summary>
        public void WritePrintFile(string path, string flowno, string operno, string datetime, string money, string trade_type,string OrderNo)
        {
            StringBuilder printdata1 = new StringBuilder();
            printdata1.Append("           POS签购单           \r\n");
            printdata1.Append("-------------------------------\r\n");
            printdata1.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
            printdata1.Append("日期时间: " + datetime + "\r\n");
            printdata1.Append("金额: RMB " + money + "\r\n");
            printdata1.Append("交易类型: " + trade_type + "\r\n");
            if (OrderNo!="")
            {
                printdata1.Append("订单号：" + OrderNo + "\r\n");
            }
            printdata1.Append("-------------------------------\r\n");
            printdata1.Append("            仅供参考             \r\n");

            // UTF8Encoding.Default is the inherited static Encoding.Default, so the bytes follow
            // the process's default encoding rather than being UTF-8.
            byte[] printdata = System.Text.UTF8Encoding.Default.GetBytes(printdata1.ToString());
            FileStream fileStream = new FileStream(path, FileMode.Create, FileAccess.Write);
            //在文件里开始写
            fileStream.Write(printdata, 0, printdata.Length);
            fileStream.Close();
        }




        /// <summary>
        /// 解析XML返回码以及内容
        /// </summary>
        /// <param name="xml"></param>
        /// <param name="xpathChiefComplaint"></param>
        /// <returns></returns>
        public static string XMLDeserialize(string xml, string xpathChiefComplaint)
        {

            // A null XmlResolver keeps LoadXml from fetching external DTDs or entities. Only the
            // first node that matches the absolute XPath is read, and no match makes InnerText
            // throw.
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xml);
            XmlNode xn = doc.SelectSingleNode(xpathChiefComplaint);
            string rstring = xn.InnerText;

            //返回码的路径为：/TX/RETURN_CODE

            return rstring;
        }


        /// <summary>
        /// Only logs whether the signature matched and returns nothing, so callers cannot act on
        /// the result.
        /// </summary>
        public void CheckSign(string strSrc, string sign, string pubkey)
        {

            if (new CCBPayUtil().verifyNotifySign(strSrc, sign, pubKey))
            {
                Km_Log.WriteLog("::::::签名验证成功！", "", null);
            }
            else
            {
                Km_Log.WriteLog("::::::签名验证失败！", "", null);
            }
        }



        /// <summary>
        /// Sends "requestXml=" followed by the raw XML, encoded as GB18030, as a form POST, and
        /// decodes the reply as GB18030. On any exception it returns ex.Message in place of a
        /// reply.
        /// </summary>
        public string DoSend(string sUrl, string sRequestMsg)
        {
            try
            {
                sRequestMsg = "requestXml=" + sRequestMsg;
                HttpWebRequest myRequest = (HttpWebRequest)HttpWebRequest.Create(sUrl);
                myRequest.Method = "POST";
                myRequest.ContentType = "application/x-www-form-urlencoded";
                myRequest.KeepAlive = false;
                myRequest.Connection = "";
                byte[] bs = Encoding.GetEncoding("GB18030").GetBytes(sRequestMsg);

                // Must be set before GetRequestStream and counts encoded bytes, not characters.
                myRequest.ContentLength = bs.Length;
                Stream newStream = myRequest.GetRequestStream();

                newStream.Write(bs, 0, bs.Length);
                newStream.Flush();
                newStream.Close();

                HttpWebResponse myResponse = (HttpWebResponse)myRequest.GetResponse();
                StreamReader reader = new StreamReader(myResponse.GetResponseStream(), Encoding.GetEncoding("GB18030"));
                string content = reader.ReadToEnd();

                return content;

            }


            catch (Exception ex)
            {
                return ex.Message;
            }
        }




    }

    /// <summary>
    /// String-only property bag, so numeric or date fields arrive as text.
    /// </summary>
    public class JH1PayReslutInfo
    {
        public string type { get; set; }
        public string ret_code { get; set; }
        public string amount { get; set; }
        public string pan { get; set; }
        public string shop_no { get; set; }
        public string terminal { get; set; }
        public string settle_date{ get; set; }
        public string translate_time { get; set; }
        public string exp_date { get; set; }
        public string trace_no { get; set; }
        public string auth_code { get; set; }
        public string batch { get; set; }
        public string retr_num { get; set; }
        public string bank_message { get; set; }
        public string card_type { get; set; }
        public string people_id { get; set; }
        public string addi_data { get; set; }
        public string memo { get; set; }
        public string ScanIt { get; set; }
    }
    /// <summary>
    /// Holds only the reply type and return code.
    /// </summary>
    public class JH1ReslutInfo
    {
        public string type { get; set; }
        public string ret_code { get; set; }

    }


}

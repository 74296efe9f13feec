/*
 * Drives scanned-code payment, refund and device registration against an HTTP form-post service,
 * with settings kept in the UNIONPAY section of kmjxc.ini under the current directory.
 * UnionPay_DownKey has to succeed first, because it stores the devicesecret that UnionPay_Sale and
 * UnionPay_Return refuse to run without. Each public call reads its settings, may open dialogs to
 * collect missing settings and a scanned or original order code, then builds a parameter
 * dictionary. That dictionary is signed in GetReqsData, posted through DoPost, and the JSON
 * reply's success, msg and ReObj fields are read. Results are 1 for success and -1 otherwise, with
 * message, receipt path and order reference written into the Km_UnionPayParm held in _auo_param.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace talmenex.Km_UnionPayAll
{
    //小马哥支付
    public class Km_UnionPayxmg : Km_UnionPayClass
    {
        #region 变量
        /// <summary>
        /// Shared call context set at the start of every public method and by SearchPayState;
        /// CheckOrder reads it, so it must be assigned before CheckOrder runs.
        /// </summary>
        Km_UnionPayParm _auo_param;
        /// <summary>
        /// Overwritten by each request method with the address it is about to post to.
        /// </summary>
        string postUrl;
        /// <summary>
        /// Both this path and Ini use the current directory at construction time, so a later
        /// directory change does not move them.
        /// </summary>
        public string IniFileStr = System.Environment.CurrentDirectory + "\\kmjxc.ini";
        Km_IniFile Ini = new Km_IniFile(System.Environment.CurrentDirectory + "\\kmjxc.ini");
        /// <summary>
        /// Filled from the ini by UnionPay_Sale, UnionPay_Return and UnionPay_DownKey just before
        /// signing; SearchPayState uses its own local copy instead.
        /// </summary>
        public string privatekey = "";
        #endregion
        /// <summary>
        /// str_name and str_ini are parallel: entry i of the first is the on-screen label for ini
        /// key i of the second, six pairs in all, passed to Km_UnionPayMsgInfo so it can edit those
        /// keys.
        /// </summary>
        public Km_UnionPayxmg()
        {
            str_name = new string[] { "注册设备标识开头","设备号","收银员","退款授权密码","秘钥","商家唯一标识GUID" };
            str_ini = new string[] { "DockingDeviceID", "deviceID", "siteUserID","Operatepass", "privatekey","GUID" };
        }

        #region 银ロ*支付
        /// <summary>
        /// 银ロ*支付接口(正扫)
        /// </summary>
        /// <returns></returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            int i;
            string Union_ReturnCode = "";
            _auo_param = auo_param;
            //授权等级，限制授权
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                // Reached when MobilePay parses to a level below 5; the int.Parse above sits
                // outside the try, so a non-numeric level throws straight to the caller.
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            //设备密钥
            string devicesecret = "";
            // An empty devicesecret means UnionPay_DownKey has not yet stored one, so the sale
            // stops before any dialog or request.
            devicesecret = Ini.ReadString("UNIONPAY", "devicesecret", "");
            if (devicesecret == "")
            {
                _auo_param.msg = "设备秘钥为空，请先在【银联辅助功能】中的【下载密钥】注册设备！";
                return -1;
            }
            //请求地址
            postUrl = Ini.ReadString("UNIONPAY", "url", "https://docking.aduer.com/api/AcquirePay/");
            // The same ini key "url" serves every request method; only the fallback address
            // differs, so a configured value replaces all of them alike.
            Km_Log.WriteLog("地址 ==> " + postUrl);

            //注册设备
            #region
            //注册设备
            string DockingDeviceID = Ini.ReadString("UNIONPAY", "DockingDeviceID", "");
            //设备密钥
            devicesecret = Ini.ReadString("UNIONPAY", "devicesecret", "");
            //设备号
            string deviceID = Ini.ReadString("UNIONPAY", "deviceID", "");
            //收银员
            string siteUserID = Ini.ReadString("UNIONPAY", "siteUserID", "");
            #endregion

            //订单号
            string order_id = "";
            // Local order id is CashNo, a 14-digit timestamp, then the last six characters of
            // FlowNo left-padded with zeros: FlowNo "42" gives "00000042", length 8, Substring(2,
            // 6) = "000042"; FlowNo "1234567" keeps "234567".
            order_id = _auo_param.CashNo + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            //请求时间
            string timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            //退款密码
        string Operatepass = Ini.ReadString("UNIONPAY", "Operatepass", "");
            //秘钥
            privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");
            //判断没注册验证注册
            if (DockingDeviceID == "" || privatekey == "" || deviceID == "" || Operatepass == "")
            {
                //弹出页面输入消息类目
                Km_UnionPayMsgInfo myPayInfo1 = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini);
                // The settings dialog runs only when a required value is blank; a non-empty ReTurn
                // from it aborts, while the local values read above are not re-read after it
                // closes.
                myPayInfo1.ShowDialog();
                if (myPayInfo1.ReTurn != "")
                {
                    _auo_param.msg = myPayInfo1.ReTurn;
                    return -1;
                }
            }

            //确认扫码支付方式
            Km_UnionPaywayInfo kupf = new Km_UnionPaywayInfo("W");
            // Mode "W" asks for the customer's payment code; an empty Returns means the cashier
            // cancelled.
            kupf.ShowDialog();
            Union_ReturnCode = kupf.Returns;
            if (Union_ReturnCode == "")
            {
                _auo_param.msg = "取消微信支付宝消费操作!";
                return -1;
            }
            //构造数据
            Dictionary<string, object> paramDic = new Dictionary<string, object>();
            // Every value added here must be a string, because GetReqsData casts each value to
            // string.
            paramDic.Add("DockingDeviceID", DockingDeviceID);
            paramDic.Add("deviceID", deviceID);
            paramDic.Add("devicesecret", devicesecret);
            // The amount is sent as SaleMoney.ToString(), so its format follows the type and
            // current culture of SaleMoney.
            paramDic.Add("paymoney", _auo_param.SaleMoney.ToString());
            paramDic.Add("scanpayno", Union_ReturnCode);
            paramDic.Add("siteUserID", siteUserID);
            paramDic.Add("DockingOrderID", order_id);
            paramDic.Add("Remark", _auo_param.CashNo + "--" + _auo_param.OperNo);
            paramDic.Add("timeStamp", timestamp);
            // nonceStr is a millisecond timestamp, so two requests within the same millisecond
            // would carry the same nonce.
            paramDic.Add("nonceStr", DateTime.Now.ToString("yyyyMMddHHmmssfff"));
            string postData = GetReqsData(privatekey, paramDic);
            // MaskLog hides devicesecret and Operatepass values before the request text reaches
            // the log.
            Km_Log.WriteLog("消费 传入参数 ==> " + MaskLog(postData));

            //接口调用
            try
            {
                // DoPost rethrows on network or HTTP failure, which lands in the catch below and
                // returns -1.
                string rspXml = DoPost(postUrl, postData, "application/x-www-form-urlencoded", "application/x-www-form-urlencoded");
                Km_Log.WriteLog("消费 银行返回:" + rspXml);
                Newtonsoft.Json.Linq.JObject json = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(rspXml);
                // A reply without "success" or "msg" makes ToString run on null and throws, also
                // ending in the catch.
                string returncode = json["success"].ToString();
                string returnmsg = json["msg"].ToString();
                Km_Log.WriteLog("消费 返回响应码:" + returncode + ";应答信息：" + returnmsg);
                // "1" means paid at once, "0" means payment is still pending, and any other code
                // is treated as failure.
                if (returncode == "1")
                {
                    // ReObj holds a JSON string, so it is parsed a second time to pull out the
                    // platform orderid.
                    string ReObj = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(json["ReObj"].ToString())["orderid"].ToString();
                    _auo_param.msg = "消费成功！";
                    string tmp = Km_Log.AppDir + "\\kmprintfile.txt";
                    string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    // Overwrites kmprintfile.txt with the receipt, and PrintFile is set only if
                    // the file now exists.
                    WritePrintFile(tmp, flowno, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费 / SALE", "", ReObj, "");
                    if (File.Exists(tmp))
                    {
                        _auo_param.PrintFile = tmp;
                    }
                    // On immediate success CardNo carries the platform orderid, unlike the polled
                    // path, which stores the local order_id.
                    _auo_param.CardNo = ReObj;
                    Km_Log.WriteLog("消费成功!");
                    return 1;
                }
                else if (returncode == "0")
                {
                    string ReObj = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(json["ReObj"].ToString())["orderid"].ToString();
                    //延迟提示支付密码
                    for (i = 1; i < 181; i++)
                    {
                        // Polls once a second for up to 180 tries, so the cashier waits about
                        // three minutes plus request time before manual confirmation.
                        System.Threading.Thread.Sleep(1000);
                        //查询
                        //返回：-1失败 0正在支付 1支付成功
                        int fff = SearchPayState(i.ToString(),_auo_param, order_id);
                        // SearchPayState returns 1 for paid, 0 for still pending (keep polling)
                        // and -1 for failure or exception.
                        if(fff==1)
                        {
                            _auo_param.msg = "消费成功！";
                            string tmp = Km_Log.AppDir + "\\kmprintfile.txt";
                            string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                            WritePrintFile(tmp, flowno, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费 / SALE", "", ReObj, "");
                            if (File.Exists(tmp))
                            {
                                _auo_param.PrintFile = tmp;
                            }
                            _auo_param.CardNo = order_id;
                            Km_Log.WriteLog("消费成功!");
                            return 1;
                        }
                        else if(fff==-1)
                        {
                            // A single failed or thrown query ends the sale with -1;
                            // SearchPayState has already set the message.
                            return -1;
                        }
                    }
                    // Reached only after all 180 queries came back pending.
                    Km_Log.WriteLog("UnionPay_sale 消费返回状态异常！即将走人工确认");
                    string ErrMsg = "银联交易结果状态异常，请人工确认交易结果!\n银联交易凭证号：" + order_id;
                    string flowno1 = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    // Hands the decision to the cashier; the padded flow number becomes the
                    // receipt's flow number and order_id the printed order number.
                    return CheckOrder(flowno1, "消费 / SALE", order_id, ErrMsg);
                }
                else
                {
                    // Other codes leave the failure text in msg and fall through to the -1 below.
                    _auo_param.msg = "消费失败：响应码:" + returncode + "描述:" + returnmsg;
                    Km_Log.WriteLog("消费失败：响应码:" + returncode + "描述:" + returnmsg);
                }
                return -1;

            }
            catch (Exception ex)
            {
                // Catches network errors, malformed JSON and missing reply fields alike, reporting
                // only the exception message.
                string str = "UnionPay_Sale 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(str);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
        }

        /// <summary>
        /// 查询支付状态
        /// </summary>
        private int SearchPayState(string i, Km_UnionPayParm auo_param,string order_id)
        {
            // Reads its settings again on every poll instead of taking them from UnionPay_Sale,
            // and reassigns the shared _auo_param and postUrl fields.
            _auo_param = auo_param;
            //请求地址
            postUrl = Ini.ReadString("UNIONPAY", "url", "https://docking.aduer.com/api/GetPayState/");
            Km_Log.WriteLog("地址 ==> " + postUrl);

            //注册设备
            #region
            //注册设备
            string DockingDeviceID = Ini.ReadString("UNIONPAY", "DockingDeviceID", "");
            //设备密钥
            string devicesecret = "";
            devicesecret = Ini.ReadString("UNIONPAY", "devicesecret", "");
            //设备号
            string deviceID = Ini.ReadString("UNIONPAY", "deviceID", "");
            string siteUserID = Ini.ReadString("UNIONPAY", "siteUserID", "");
            // This local privatekey shadows the field of the same name, so polling leaves the
            // field untouched.
            string privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");
            #endregion
            string timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            //构造数据
            Dictionary<string, object> paramDic = new Dictionary<string, object>();
            paramDic.Add("DockingDeviceID", DockingDeviceID);
            // Unlike the sale request, the device number is sent under the key "DeviceID".
            paramDic.Add("DeviceID", deviceID);
            paramDic.Add("devicesecret", devicesecret);
            // The query is made by the local DockingOrderID that UnionPay_Sale generated, not by
            // the platform orderid.
            paramDic.Add("DockingOrderID", order_id);
            paramDic.Add("timeStamp", timestamp);
            paramDic.Add("nonceStr", DateTime.Now.ToString("yyyyMMddHHmmssfff"));
            string postData = GetReqsData(privatekey, paramDic);
            Km_Log.WriteLog("第"+i+"次查询 传入参数 ==> " + MaskLog(postData));

            //接口调用
            try
            {
                string rspXml = DoPost(postUrl, postData, "application/x-www-form-urlencoded", "application/x-www-form-urlencoded");
                Km_Log.WriteLog("第" + i + "次查询 银行返回:" + rspXml);
                Newtonsoft.Json.Linq.JObject json = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(rspXml);
                string returncode = json["success"].ToString();
                string returnmsg = json["msg"].ToString();
                Km_Log.WriteLog("第" + i + "次查询 返回响应码:" + returncode + ";应答信息：" + returnmsg);
                // Code "0" tells the polling loop the payment is still pending.
                if (returncode == "0")
                {
                    return 0;
                }
                else if (returncode == "1")
                {
                    return 1;
                }
                else
                {
                    // Only failure codes and exceptions write a message, so a pending or paid
                    // result leaves msg as it was.
                    _auo_param.msg = "第" + i + "次查询：响应码:" + returncode + "描述:" + returnmsg;
                    Km_Log.WriteLog("第" + i + "次查询：响应码:" + returncode + "描述:" + returnmsg);
                }
                return -1;

            }
            catch (Exception ex)
            {
                string str = "第"+i+"次查询返回 数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(str);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
        }
        #endregion

        #region 银ロ*退货操作
        /// <summary>
        /// 银ロ*退货
        /// </summary>
        /// <returns></returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            string pay_order_id = "";
            // Refunds use the same level and devicesecret gates as sales, and siteUserID is also
            // required before skipping the settings dialog.
            _auo_param = auo_param;
            //授权等级，限制授权
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            //设备密钥
            string devicesecret = "";
            devicesecret = Ini.ReadString("UNIONPAY", "devicesecret", "");
            if (devicesecret == "")
            {
                _auo_param.msg = "设备秘钥为空，请先在【银联辅助功能】中的【下载密钥】注册设备！";
                return -1;
            }
            //请求地址
            #region
            postUrl = Ini.ReadString("UNIONPAY", "url", "https://docking.aduer.com/api/Refund/");
            Km_Log.WriteLog("地址 ==> " + postUrl);

            // Settings are read before the settings dialog below may change them, and are not read
            // again after it.
            string DockingDeviceID = Ini.ReadString("UNIONPAY", "DockingDeviceID", "");
            devicesecret = Ini.ReadString("UNIONPAY", "devicesecret", "");
            string deviceID = Ini.ReadString("UNIONPAY", "deviceID", "");
            string siteUserID = Ini.ReadString("UNIONPAY", "siteUserID", "");
            string Operatepass = Ini.ReadString("UNIONPAY", "Operatepass", "");
            privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");

            //订单号
            string order_id = "";
            // Built the same way as the sale order id, then sent as RefundOrderID so the refund
            // gets its own local reference.
            order_id = _auo_param.CashNo + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

            //请求时间
            string timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            #endregion

            //退款消费类型
            if (DockingDeviceID == "" || privatekey == "" || deviceID == "" || siteUserID == "" || Operatepass == "")
            {
                Km_UnionPayMsgInfo myPayInfo1 = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini);
                myPayInfo1.ShowDialog();
                if (myPayInfo1.ReTurn != "")
                {
                    _auo_param.msg = myPayInfo1.ReTurn;
                    return -1;
                }
            }

            //确认扫码支付方式
            Km_UnionPaywayInfo kupf = new Km_UnionPaywayInfo("A");
            // Mode "A" collects the original platform order number to refund; an empty result
            // cancels.
            kupf.ShowDialog();
            pay_order_id = kupf.Returns;
            if (pay_order_id == "")
            {
                _auo_param.msg = "取消微信支付宝退货操作!";
                return -1;
            }
            //构造数据
            Dictionary<string, object> paramDic = new Dictionary<string, object>();
            paramDic.Add("DockingDeviceID", DockingDeviceID);
            paramDic.Add("deviceID", deviceID);
            paramDic.Add("devicesecret", devicesecret);
            // The refund amount comes from SaleMoney, so the caller places the amount to return
            // there.
            paramDic.Add("Remoney", _auo_param.SaleMoney.ToString());
            // OrderID names the payment being refunded, while RefundOrderID below is the new local
            // id.
            paramDic.Add("OrderID", pay_order_id);
            paramDic.Add("RefundOrderID", order_id);
            // The refund password is part of the signed parameters; MaskLog hides it in the log
            // line below.
            paramDic.Add("Operatepass", Operatepass);
            paramDic.Add("timeStamp", timestamp);
            paramDic.Add("nonceStr", DateTime.Now.ToString("yyyyMMddHHmmssfff"));
            string postData = GetReqsData(privatekey, paramDic);
            Km_Log.WriteLog("退货 传入参数 ==> " + MaskLog(postData));

            //接口调用
            try
            {
                string rspXml = DoPost(postUrl, postData, "application/x-www-form-urlencoded", "application/x-www-form-urlencoded");
                Km_Log.WriteLog("退货 银行返回:" + rspXml);
                Newtonsoft.Json.Linq.JObject json = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(rspXml);
                string returncode = json["success"].ToString();
                string returnmsg = json["msg"].ToString();
                Km_Log.WriteLog("退货 返回响应码:" + returncode + ";应答信息：" + returnmsg);
                // Only code "1" counts as a refund; there is no pending state or polling here.
                if (returncode == "1")
                {
                    _auo_param.msg = "退货成功！";
                    string tmp = Km_Log.AppDir + "\\kmprintfile.txt";
                    string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    // The receipt prints the local refund id as the order number.
                    WritePrintFile(tmp, flowno, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费 / SALE", "", order_id, "");
                    if (File.Exists(tmp))
                    {
                        _auo_param.PrintFile = tmp;
                    }
                    // CardNo receives the local refund id, not the original platform order number.
                    _auo_param.CardNo = order_id;
                    Km_Log.WriteLog("退货成功!");
                    return 1;
                }
                else
                {
                    // Failure text goes to both msg and the log before returning -1.
                    _auo_param.msg = "退货失败：响应码:" + returncode + "描述:" + returnmsg;
                    Km_Log.WriteLog("退货失败：响应码:" + returncode + "描述:" + returnmsg);
                }
                return -1;

            }
            catch (Exception ex)
            {
                // Any exception here, including an absent ReObj or reply field, ends the refund
                // with -1.
                string str = "UnionPay_Return 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(str);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
        }
        #endregion

        #region 银ロ*下载密钥
        /// <summary>
        /// 银ロ*下载密钥
        /// </summary>
        /// <returns></returns>
        public override int UnionPay_DownKey(Km_UnionPayParm auo_param)
        {
            // Registration requires DockingDeviceID, deviceID, privatekey and GUID, but not
            // devicesecret, since this call is what obtains it.
            _auo_param = auo_param;
            //授权等级，限制授权
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            //请求地址
            #region
            //请求地址
            postUrl = Ini.ReadString("UNIONPAY", "url", "https://docking.aduer.com/api/RegisterDevice/");
            Km_Log.WriteLog("地址 ==> " + postUrl);
            //注册设备
            string DockingDeviceID = Ini.ReadString("UNIONPAY", "DockingDeviceID", "");
            string deviceID = Ini.ReadString("UNIONPAY", "deviceID", "");
            string GUID = Ini.ReadString("UNIONPAY", "GUID", "");
            privatekey = Ini.ReadString("UNIONPAY", "privatekey", "");

            //请求时间
            string timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            #endregion

            //判断没注册验证注册
            if (DockingDeviceID == "" || privatekey == "" || deviceID == "" || GUID == "")
            {
                //弹出页面输入消息类目
                Km_UnionPayMsgInfo myPayInfo1 = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini);
                myPayInfo1.ShowDialog();
                if (myPayInfo1.ReTurn != "")
                {
                    _auo_param.msg = myPayInfo1.ReTurn;
                    return -1;
                }
            }
            //构造数据
            Dictionary<string, object> paramDic = new Dictionary<string, object>();
            paramDic.Add("DockingDeviceID", DockingDeviceID);
            paramDic.Add("deviceID", deviceID);
            // The device is named after the register number, for example CashNo "01" gives
            // "01收银机".
            paramDic.Add("DeviceName", _auo_param.CashNo + "收银机");
            paramDic.Add("GUID", GUID);
            paramDic.Add("timeStamp", timestamp);
            paramDic.Add("nonceStr", DateTime.Now.ToString("yyyyMMddHHmmssfff"));
            string postData = GetReqsData(privatekey, paramDic);
            // This log line is written without MaskLog.
            Km_Log.WriteLog("设备注册 传入参数 ==> " + postData);

            //接口调用
            try
            {
                string rspXml = DoPost(postUrl, postData, "application/x-www-form-urlencoded", "application/x-www-form-urlencoded");
                Km_Log.WriteLog("设备注册 银行返回:" + rspXml);
                Newtonsoft.Json.Linq.JObject json = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(rspXml);
                string returncode = json["success"].ToString();
                string returnmsg = json["msg"].ToString();
                Km_Log.WriteLog("设备注册 返回响应码:" + returncode + ";应答信息：" + returnmsg);
                if (returncode == "1")
                {
                    // As in the sale reply, ReObj is a JSON string parsed again to read
                    // devicesecret.
                    string ReObj = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(json["ReObj"].ToString())["devicesecret"].ToString();
                    Km_Log.WriteLog("设备注册成功!");

                    // Storing devicesecret lifts the empty-secret check that UnionPay_Sale and
                    // UnionPay_Return run first.
                    Ini.IniWriteValue("UNIONPAY", "devicesecret", ReObj);
                    _auo_param.msg = "设备注册成功！";
                    return 1;
                }
                else
                {
                    // A failed registration writes no log line of its own beyond the response code
                    // logged above.
                    _auo_param.msg = "设备注册失败：响应码:" + returncode + "描述:" + returnmsg;
                }

                return -1;

            }
            catch (Exception ex)
            {
                // On exception nothing is written to the ini, so any earlier devicesecret stays in
                // place.
                string str = "UnionPay_DownKey 返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(str);
                _auo_param.msg = "提示:" + str;
                return -1;
            }
        }
        #endregion

        #region 动态默认方法
        /// <summary>
        /// Builds the request body and its signature from one pass over the parameters, sorted by
        /// key.
        /// </summary>
        private string GetReqsData(string privatekey, IDictionary parameter)
        {
            StringBuilder query = new StringBuilder();

            // Keys are copied into an ArrayList and sorted with the default string comparer, and
            // that order is used both for the body and for the signature.
            ArrayList akeys = new ArrayList(parameter.Keys);
            akeys.Sort();

            string a, b;
            foreach (string k in akeys)
            {
                // The cast requires string values; any other value type would throw
                // InvalidCastException here.
                string v = (string)parameter[k];
                // Null or empty values and keys named "sign" or "key" are left out of both the
                // body and the signature.
                if ((null != v) && ("".CompareTo(v) != 0) && ("sign".CompareTo(k) != 0) && ("key".CompareTo(k) != 0))
                {
                    query.Append(k + "=" + v + "&");
                }
            }
            // The signed text is the whole query with its trailing "&", followed directly by the
            // key, then lowercased as a whole: {a:"1", b:"X"} with key K signs "a=1&b=x&k".
            a = (query.ToString() + privatekey).ToLower();
            Km_Log.WriteLog("签名前字符串：" + MaskLog(query.ToString().ToLower()));
            // The MD5 digest of the UTF-8 text from MD5Util is uppercased before use.
            b = MD5Util.GetMD5(a, "utf-8").ToUpper();
            Km_Log.WriteLog("签名:" + b);
            // The body keeps the original letter case and ends with sign, e.g.
            // "a=1&b=X&sign=<digest>"; values are appended as they are, without URL encoding.
            return query.ToString() + "sign=" + b;
        }

        /// <summary>
        /// Replaces the values of devicesecret and Operatepass, in any letter case, with "***",
        /// leaving the rest of the text as it is; null comes back unchanged.
        /// </summary>
        private static string MaskLog(string data)
        {
            if (data == null)
            {
                return data;
            }
            // The value runs up to the next "&" or the end of the text, so "Operatepass=123&x=1"
            // becomes "Operatepass=***&x=1".
            return System.Text.RegularExpressions.Regex.Replace(data, "(devicesecret|Operatepass)=[^&]*", "$1=***", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Sends postData as a UTF-8 POST body and returns the response body decoded as UTF-8; any
        /// failure is logged and rethrown to the caller.
        /// </summary>
        public string DoPost(String url, String postData, String contentType, String acceptType)
        {
            try
            {
                System.Net.HttpWebRequest httpRequest = null;
                //如果是发送HTTPS请求  
                System.Net.ServicePointManager.Expect100Continue = true;
                // These ServicePointManager settings are process-wide, so they also apply to other
                // HTTP requests made in the same process.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls;
                if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
                {
                    httpRequest = System.Net.WebRequest.Create(url) as System.Net.HttpWebRequest;
                    httpRequest.KeepAlive = false;
                    // Inside the https branch, revocation checking and a connection limit of 100
                    // are set, and Expect100Continue is switched back off after being set on just
                    // above.
                    System.Net.ServicePointManager.CheckCertificateRevocationList = true;
                    System.Net.ServicePointManager.DefaultConnectionLimit = 100;
                    System.Net.ServicePointManager.Expect100Continue = false;
                }
                else
                {
                    httpRequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
                }
                // ContentType comes from the caller, but the Accept header set on the next line is
                // replaced further down.
                httpRequest.ContentType = contentType;//"application/x-www-form-urlencoded" "application/xml"
                httpRequest.Accept = acceptType;//"application/x-www-form-urlencoded" "application/xml"
                httpRequest.Method = "POST";
                httpRequest.KeepAlive = false;
                httpRequest.Referer = null;
                httpRequest.AllowAutoRedirect = true;
                httpRequest.UserAgent = "Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 5.2; .NET CLR 1.1.4322; .NET CLR 2.0.50727)";
                httpRequest.Accept = "*/*";
                httpRequest.Proxy = null;
                // The body is UTF-8 encoded to match the UTF-8 decoding of the reply below.
                byte[] buffer = System.Text.Encoding.UTF8.GetBytes(postData);
                using (System.IO.Stream stream = httpRequest.GetRequestStream())
                {
                    stream.Write(buffer, 0, buffer.Length);
                    stream.Close();
                }
                string xmlString = "";
                // GetResponse throws WebException for HTTP error statuses, which reaches the catch
                // and is rethrown.
                using (System.Net.HttpWebResponse rsp = (System.Net.HttpWebResponse)httpRequest.GetResponse())
                {
                    using (System.IO.StreamReader reader = new System.IO.StreamReader(rsp.GetResponseStream(), System.Text.Encoding.UTF8))
                    {
                        xmlString = reader.ReadToEnd();
                    }
                }
                // Abort runs after the response has been fully read and disposed, releasing the
                // request.
                httpRequest.Abort();
                return xmlString;
            }
            catch (Exception E)
            {
                // The message is logged here and the exception rethrown, so every caller also sees
                // it in its own catch.
                Km_Log.WriteLog("xmg.DoPost:" + E.Message);
                throw E;
            }
        }
        
        /// <summary>
        /// Writes a fixed-width text receipt to path, replacing any existing file; each
        /// order-number block is printed only when its argument is not an empty string.
        /// </summary>
        public void WritePrintFile(string path, string flowno, string operno, string datetime, string money,
        string trade_type, string pay_order_id, string out_trade_no, string out_refund_no)
        {
            StringBuilder str = new StringBuilder();

            str.Append("           POS签购单           \r\n");
            str.Append("-------------------------------\r\n");
            str.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
            str.Append("日期时间: " + datetime + "\r\n");
            str.Append("金额: RMB " + money + "\r\n");
            str.Append("交易类型: " + trade_type + "\r\n");
            // pay_order_id and out_trade_no both print under the same "平台订单号" heading.
            if (pay_order_id != "")
            {
                str.Append("平台订单号：\r\n");
                str.Append(pay_order_id + "\r\n");
            }
            if (out_trade_no != "")
            {
                str.Append("平台订单号：\r\n");
                str.Append(out_trade_no + "\r\n");
            }
            if (out_refund_no != "")
            {
                str.Append("退款订单号：\r\n");
                str.Append(out_refund_no + "\r\n");
            }
            str.Append("-------------------------------\r\n");
            str.Append("            仅供参考             \r\n");

            // Encoding.Default is the system ANSI code page, so the Chinese text depends on the
            // machine's regional setting.
            byte[] bt = Encoding.Default.GetBytes(str.ToString());
            // FileMode.Create truncates an existing receipt, so each transaction leaves only its
            // own receipt in the file.
            FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write);
            fs.Write(bt, 0, bt.Length);
            fs.Close();
        }

        /// <summary>
        /// 人工确认取单
        /// </summary>
        /// <param name="trade_type">交易类型</param>
        /// <param name="out_trade_no">平台订单号</param>
        /// <param name="ErrMsg">错误原因</param>
        /// <returns></returns>
        private int CheckOrder(string order_no, string trade_type, string out_trade_no, string ErrMsg)
        {
            // Shows ErrMsg to the cashier, who decides whether the transaction actually went
            // through.
            FrmEndOrderByCasher myPayInfo = new FrmEndOrderByCasher(ErrMsg);
            myPayInfo.ShowDialog();
            // Only a true Union_Result counts as success; closing the dialog any other way returns
            // -1.
            if (myPayInfo.Union_Result == true)
            {
                string tmp = Km_Log.AppDir + "\\kmprintfile.txt";
                _auo_param.msg = "交易成功（人工确认）";
                Km_Log.WriteLog("交易成功（人工确认）！");
                // order_no goes into the receipt's flow-number field and out_trade_no is printed
                // as the platform order number.
                WritePrintFile(tmp, order_no, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), trade_type, "", out_trade_no, "");
                if (File.Exists(tmp))
                {
                    _auo_param.PrintFile = tmp;
                }
                // CardNo is prefixed with "人工确认" so manually confirmed transactions can be told
                // apart from settled ones.
                _auo_param.CardNo = "人工确认" + myPayInfo.Union_OrderNo;
                return 1;
            }
            else
            {
                
                // On rejection no receipt is written, and PrintFile and CardNo keep whatever
                // values they had.
                _auo_param.msg = "交易失败:人工确认交易结果失败！";
                return -1;
            }
        }
        #endregion
        /// <summary>
        /// The segment after "*" equals this class's name.
        /// </summary>
        public static string UnionType = "XMG:小马哥API支付系统5*Km_UnionPayxmg";
    }
}

/*
 * Runs sale and refund transactions against a remote HTTP gateway for a POS host. Each entry point
 * shows a dialog to collect input, builds a fixed-order key=value string, signs it with an RSA key
 * from a PFX file and posts it as a URL query. It then polls SearchPayReslut every two seconds
 * until the order reads paid, failed or 29 tries pass, and writes a text receipt for the host to
 * print. Settings come from the UNIONPAY section of kmjxc.ini in the working directory.
 * UnionPay_Sale or UnionPay_Return must run before SearchPayReslut, because only they load the url
 * and key fields it reuses.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// 四川农社E蜀信
    /// KMPOS辅助支付,定义获支付对象实例 : public static WSCL_UnionPay.Km_UnionPayClass acb = new talmenex.Km_UnionPayAll.Km_UnionPaysxes();
    /// 是否含收银界面,有返回1,没有返回0,异常返回-1
    /// 【警告:请不要随意改动参数格式类型】
    /// </summary>
    public class Km_UnionPaysxes : Km_UnionPayClass
    {
        /// <summary>
        /// talmenex类型标识:银行缩写:中文名称:版本日期:开发服务器:设备服务类型:开发作者
        /// </summary>
        public static string UnionType = "SXES:四川农社E蜀信支付5*Km_UnionPaysxes";

        /// <summary>
        /// Holds the caller's parameter object for the current call. Every entry point reassigns it
        /// first and reports back through it, writing msg for operator text, PrintFile for the
        /// receipt path and RetType during the refund dialog.
        /// </summary>
        private Km_UnionPayParm _auo_param;//全局变量
        ///// <summary>
        ///// 收银机ini文件绝对路径<====>系统固定格式:文件路径+\\+ini名称
        ///// </summary>
        public string IniFileStr = Environment.CurrentDirectory + "\\kmjxc.ini";
        /// <summary>
        /// The path is fixed when the instance is built from the working directory at that moment.
        /// Every INI read below goes through this object, so a later change of directory does not
        /// move the file.
        /// </summary>
        private Km_IniFile Ini = new     Km_IniFile(Environment.CurrentDirectory + "\\kmjxc.ini");

        /// <summary>
        /// 私钥对应公钥提供银联备案
        /// </summary>
        private static string privateKeyPath = @"C:/merchant.pfx"; //私钥对应公钥已经提供银联备案,path是私钥的路径，私钥文件名是merchant.pfx
        /// <summary>
        /// Static, so all instances share these key settings. Sale and refund overwrite both from
        /// the INI before signing, so the initial values only matter if SearchPayReslut runs first.
        /// </summary>
        private static string privateKeyPassword = "test";          //创建商户号时设置的签名证书密码
        /// <summary>
        /// Replaced from the INI on each sale or refund. SearchPayReslut reads this field without
        /// reloading it, so its queries go wherever the last sale or refund pointed.
        /// </summary>
        private string url = "http://wx.scrcu.com.cn/openapi/oper";             //接口访问地址

        /// <summary>
        /// 微信支付宝消费,返回:1:成功;0:向收银汇报了;-1:异常
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            
            _auo_param = auo_param;
           
            string mchtNo;      //必须    String(32)  测试商户号
            string service;     //服务名  必须       String(32)   固定值“ebapOrdPay0007”    
            string clientId;    //必须    String(16)   测试编号
            string secret;      //必须    String(64)   签名密钥
            string orderDesc;   //必须    String(128) 订单描述
            string notifyUrl;   //Url    String(128)  支付结果后台通知地址
            string reqSsn;      //必须    String(32)   请求方序列号，在每个交渠道内保证唯一
            string reqTime;     //必须    String(14)   客户请求时间，格式:yyyyMMddHHmmss
            string token;       //H5支付必须 String(64)    微信PC端扫码支付后返回
            //************************************************************

            //判断接口授权，独立微信支付宝消费接口授权
            int sqcount = int.Parse(_auo_param.MobilePay);
            // MobilePay must hold an integer string, because int.Parse throws on anything else.
            // Any value below 5 ends the sale with -1 before any dialog or network call.
            if (sqcount < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            //************************************************************
            int count1 = 1;
            int count2 = 2;
            //step1:弹出微信支付宝消费收银界面
            Km_UnionPaywayInfo insertC = new Km_UnionPaywayInfo("W");
            // ShowDialog blocks until the operator closes the form. Its Returns text becomes the
            // token sent to the gateway, and an empty value is treated as a cancel.
            insertC.ShowDialog();
            token = insertC.Returns;//收银二维码终端订单号
            if (token == "")
            {
                _auo_param.msg = "取消微信支付宝消费操作！";
                return -1;//取消微信支付宝交易操作
            }

            // The key path and password go into the static fields, so the later status queries
            // sign with the same certificate.
            privateKeyPath = Ini.ReadString("UNIONPAY", "KeyPath", "");
            privateKeyPassword = Ini.ReadString("UNIONPAY", "KeyPwd", "");
            url = Ini.ReadString("UNIONPAY", "url", "");

            mchtNo = Ini.ReadString("UNIONPAY", "mchtNo", "").Trim();
            clientId = Ini.ReadString("UNIONPAY", "clientId", "").Trim();
            secret = Ini.ReadString("UNIONPAY", "secret", "").Trim();   
            notifyUrl = Ini.ReadString("UNIONPAY", "notifyUrl", "").Trim();
            orderDesc = "扫码支付";
            // reqSsn is the register number, then the current time to the second, then the last
            // six characters of FlowNo left-padded with zeros. FlowNo "37" gives "00000037", and
            // Substring(2, 6) yields "000037". A seven-digit "1234567" keeps "234567". Two
            // requests from one register and flow number in the same second get the same value.
            reqSsn = _auo_param.CashNo.Trim() + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6).Trim();
            reqTime = DateTime.Now.ToString("yyyyMMddHHmmss").Trim();
            service = "ebapOrdPay0007";
            token = token.Trim();
            //================================
            Km_Log.WriteLog("地址 ==> " + url, "", null);
            //待加签参数串
            string strsign = "mchtNo="+mchtNo+"&orderDesc="+orderDesc+"&signAlgorithm=SHA256WithRSA&clientId="+clientId+"&reqSsn="+reqSsn+"&reqTime="+reqTime+"&validTime=300&service="+service+"&secret="+secret+"&txnAreaInfo=511381&notifyUrl="+notifyUrl+"&orderAmt="+_auo_param.SaleMoney.ToString().Trim()+"&token="+token.Trim();
            // The signature covers this exact UTF-8 string, field order included, before any
            // escaping. The logged copy swaps the "&secret=" value for ***.
            Km_Log.WriteLog("待加签参数串 ==> " + strsign.Replace("&secret=" + secret, "&secret=***"), "", null);

            //获取签名串
            string sign = CreateSign(privateKeyPath, privateKeyPassword, strsign);
            // CreateSign runs before the try block below, so an unreadable PFX file or a wrong
            // password raises out of this method rather than returning -1.
            Km_Log.WriteLog("加签返回数据 ==> " + sign, "", null);
            //最终请求串
            string httpstr = url + '?' + EncodeQuery(strsign) + "&signature=" + Uri.EscapeDataString(sign);
            // The mask searches for the escaped secret, because EncodeQuery has already
            // percent-encoded it inside httpstr.
            Km_Log.WriteLog("消费访问地址：" + httpstr.Replace("&secret=" + Uri.EscapeDataString(secret), "&secret=***"), "", null);

            try
            {
               
                RequestHelper r = new RequestHelper();
                // The whole request travels in the URL query with an empty POST body, and the
                // reply text is parsed as JSON.
                string responseStr = r.SendDataByPost(httpstr, "", "application/json", "application/json");
                Km_Log.WriteLog("UnionPay_sale 银行返回=====>：" + responseStr, "", null);

                //请保存后面2个字符串供后面查询和冲正使用
                SxesPayReslutInfo pay = JsonConvert.DeserializeObject<SxesPayReslutInfo>(responseStr);
                // respSsn and respTime from this first reply identify the order in every status
                // query and are printed on the receipt.
                Km_Log.WriteLog("UnionPay_sale 响应流水号：" + pay.respSsn + ";响应时间：" + pay.respTime, "", null);

                
                //轮询交易状态
                for (count1 = 1; count1 < 30; count1++)
                {
                    // Waits two seconds before each query. With count1 running from 1 to 29, that
                    // is 29 queries and at least 58 seconds of waiting before the timeout message
                    // below.
                    System.Threading.Thread.Sleep(2000);

                    // SearchPayReslut returns 1 for a paid order, 0 for a pending state or a query
                    // exception, and -1 for any other state.
                    count2 = SearchPayReslut(auo_param, pay.respSsn, pay.respTime, count1.ToString());
                    if (count2 == 1)
                    {
                        _auo_param.msg = "消费成功";
                        Km_Log.WriteLog("第" + count1.ToString() + "次轮询消费成功！", "", null);

                        // PrintFile is set only if the receipt file exists after writing.
                        string filepath = Km_Log.AppDir + "\\ kmprintfile.txt";
                        // Uses the same six-character FlowNo rule as reqSsn, without the Trim.
                        string ls_flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        WritePrintFile(filepath, ls_flowno, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费/ SALE", pay.respSsn, pay.respTime);
                        if (System.IO.File.Exists(filepath))
                        {
                            _auo_param.PrintFile = filepath;
                        }

                        return 1;                        
                    }
                    else if (count2 == 0)
                    {
                        continue;
                    }
                    else
                    {
                        // The failure text uses respCode and respMsg from the initial payment
                        // reply, not from the status query that reported the failure.
                        _auo_param.msg = "消费返回结果失败！" +
                                pay.respCode +
                                "错误描述：" + pay.respMsg;                       
                        Km_Log.WriteLog("第" + count1.ToString() + "次轮询消费返回结果失败！" +
                                                pay.respCode +
                                                "错误描述：" + pay.respMsg, "", null);
                        
                        return -1;
                    }
                }
            }    
            catch (Exception e)
            {
                string strerr = "UnionPay_sale 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(strerr, "", null);

                // Any exception lands here and ends the sale with -1. That includes a failure of
                // the post, of the JSON parse (a null result fails on pay.respSsn), of the
                // polling, or of the receipt write.
                _auo_param.msg = "提示:" + strerr;
                return -1;//异常                
            }

            // Reached only when all 29 polls returned 0. The state is unconfirmed, so the message
            // asks the operator to verify the order.
            _auo_param.msg = "消费结果查询超时，未确认支付成功，请核实订单状态！";
            Km_Log.WriteLog("UnionPay_sale 轮询结束仍未确认交易状态", "", null);
            return -1;
        }

        /// <summary>
        /// 退货事务:1:成功;0:向收银汇报了;-1:异常
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
                  

            _auo_param = auo_param;

            //定义公共参数值
            string mchtNo;      //必须    String(32)    测试商户号
            string service;     //服务名  必须 String(32)   固定值“ebapOrdRefund0001”    
            string clientId;    //必须    String(16)    测试编号
            string secret;      //必须    String(64)    签名密钥
            string orderDesc;   //必须    String(128)   订单描述
            string reqSsn;      //必须    String(32)    请求方序列号，在每个交渠道内保证唯一
            string reqTime;     //必须    String(14)    客户请求时间，格式:yyyyMMddHHmmss
            string origRespSsn; //必须    String(32)    原交易响应流水号
            string origRespTime;//必须    String(14)    原交易响应时间 格式:yyyyMMddHHmmss
            //************************************************************
            //判断接口授权，独立退货交易授权
            int sqcount = int.Parse(_auo_param.MobilePay);
            // Same authorization rule as the sale: a non-integer MobilePay throws, and a value
            // below 5 returns -1.
            if (sqcount < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            //************************************************************
            //step1:弹出输入格式化小票信息界面，该界面包含：原交易响应流水、原交易响应时间 两个文本框，用于输入原交易信息
            //写打印参数类型
            _auo_param.RetType = "退货";//退货小票信息界面

            //输入原交易响应流水号和原交易响应时间
            Km_UnionRetMemoBankForm_new UnionRetMemoBank = new Km_UnionRetMemoBankForm_new(_auo_param, "响应流水号_22/响应时间_14");
            // RetType holds 退货 only while this modal form is open and is cleared as soon as it
            // closes, before the cancel check.
            UnionRetMemoBank.ShowDialog();            
            _auo_param.RetType = "";
            // An empty Returns means cancel. Otherwise the original response serial number and
            // time typed by the operator are read from OrgSerialNo and OrgAuthId.
            if (UnionRetMemoBank.Returns == "")
            {
                _auo_param.msg = "取消银联退货交易操作";
                return -1;//取消退货交易操作
            }
            else
            {
                origRespSsn = UnionRetMemoBank.OrgSerialNo;//退货文本框中的“原交易响应流水号”传入
                origRespTime = UnionRetMemoBank.OrgAuthId;//退货文本框中的“原交易响应时间”传入
            }

            //************************************************************
            privateKeyPath = Ini.ReadString("UNIONPAY", "KeyPath", "");
            // Refund reloads the same INI keys as the sale. It overwrites the static key fields
            // that SearchPayReslut later signs with.
            privateKeyPassword = Ini.ReadString("UNIONPAY", "KeyPwd", "");
            url = Ini.ReadString("UNIONPAY", "url", "");   

            mchtNo = Ini.ReadString("UNIONPAY", "mchtNo", "").Trim();
            clientId = Ini.ReadString("UNIONPAY", "clientId", "").Trim();
            secret = Ini.ReadString("UNIONPAY", "secret", "").Trim();
            orderDesc = "退货";
            // Same reqSsn rule as the sale: register number, current second, last six FlowNo
            // characters.
            reqSsn = _auo_param.CashNo.Trim() + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6).Trim();
            reqTime = DateTime.Now.ToString("yyyyMMddHHmmss").Trim();
            service = "ebapOrdRefund0001";
            //================================
            Km_Log.WriteLog("地址 ==> " + url, "", null);
            //待加签参数串
            string strsign = "mchtNo=" + mchtNo + "&orderDesc=" + orderDesc + "&signAlgorithm=SHA256WithRSA&clientId=" + clientId + "&reqSsn=" + reqSsn + "&reqTime=" + reqTime + "&origRespSsn=" + origRespSsn + "&service=" + service + "&origRespTime=" + origRespTime + "&secret=" + secret + "&orderAmt=" + _auo_param.SaleMoney.ToString().Trim();
            // The refund string carries origRespSsn and origRespTime in place of token, notifyUrl,
            // validTime and txnAreaInfo, in its own field order. The signature covers it exactly
            // as built.
            Km_Log.WriteLog("待加签参数串 ==> " + strsign.Replace("&secret=" + secret, "&secret=***"), "", null);

            //获取签名串
            string sign = CreateSign(privateKeyPath, privateKeyPassword, strsign);
            Km_Log.WriteLog("加签返回数据 ==> " + sign, "", null);
            //最终请求串
            string httpstr = url + '?' + EncodeQuery(strsign) + "&signature=" + Uri.EscapeDataString(sign);
            // Masks the escaped secret, for the same reason as in the sale.
            Km_Log.WriteLog("退货访问地址：" + httpstr.Replace("&secret=" + Uri.EscapeDataString(secret), "&secret=***"), "", null);

            int count1 = 1;
            int count2 = 2;
            try
            {

                RequestHelper r = new RequestHelper();
                string responseStr = r.SendDataByPost(httpstr, "", "application/json", "application/json");
                Km_Log.WriteLog("UnionPay_Return 银行返回=====>：" + responseStr, "", null);

                SxesReturnReslutInfo pay = JsonConvert.DeserializeObject<SxesReturnReslutInfo>(responseStr);
                // The status queries below look up these refund-reply values, not the original
                // sale's serial number and time.
                Km_Log.WriteLog("UnionPay_Return 响应流水号：" + pay.respSsn + ";响应时间：" + pay.respTime, "", null);

                //轮询交易状态
                for (count1 = 1; count1 < 30; count1++)
                {
                    // Same schedule as the sale: up to 29 queries two seconds apart, each through
                    // the same query service.
                    System.Threading.Thread.Sleep(2000);

                    count2 = SearchPayReslut(auo_param, pay.respSsn, pay.respTime, count1.ToString());
                    if (count2 == 1)
                    {
                        _auo_param.msg = "退货成功";
                        Km_Log.WriteLog("第" + count1.ToString() + "次轮询退货成功！", "", null);

                        string filepath = Km_Log.AppDir + "\\ kmprintfile.txt";
                        string ls_flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        // Writes to the same receipt path as the sale. FileMode.Create in
                        // WritePrintFile replaces any earlier receipt.
                        WritePrintFile(filepath, ls_flowno, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "退货/ RETURN", pay.respSsn, pay.respTime);
                        if (System.IO.File.Exists(filepath))
                        {
                            _auo_param.PrintFile = filepath;
                        }

                        return 1; 
                    }
                    else if (count2 == 0)
                    {
                        continue;
                    }
                    else
                    {
                        // The failure text again comes from the initial refund reply rather than
                        // from the failing query.
                        _auo_param.msg = "退货返回结果失败！" +
                                pay.respCode +
                                "错误描述：" + pay.respMsg;
                        Km_Log.WriteLog("第" + count1.ToString() + "次轮询退货返回结果失败！" +
                                                pay.respCode +
                                                "错误描述：" + pay.respMsg, "", null);

                        return -1;
                    }
                }
            }
            catch (Exception e)
            {
                string strerr = "UnionPay_Return 返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(strerr, "", null);

                _auo_param.msg = "提示:" + strerr;
                return -1;//异常                
            }

            // Reached only after 29 polls all returned 0, so the refund state is unconfirmed.
            _auo_param.msg = "退货结果查询超时，未确认退货成功，请核实订单状态！";
            Km_Log.WriteLog("UnionPay_Return 轮询结束仍未确认交易状态", "", null);
            return -1;
        }

        /// <summary>
        /// 查询交易状态
        /// </summary>
        /// <param name="auo_param"></param>
        /// <param name="origRespSsn"></param>
        /// <param name="origRespTime"></param>
        /// <returns></returns>
        public int SearchPayReslut(Km_UnionPayParm auo_param, string origRespSsn, string origRespTime,string i)
        {
            _auo_param = auo_param;

            //判断接口授权，独立微信支付宝消费接口授权
            int sqcount = int.Parse(_auo_param.MobilePay);
            // Repeats the authorization check on every poll. A value below 5 returns -1, which
            // both polling loops treat as a hard failure.
            if (sqcount < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }

            // url, privateKeyPath and privateKeyPassword are not reloaded here. They hold whatever
            // the last sale or refund read.
            string searchUrl = url;
            //定义公共参数值
            string mchtNo = Ini.ReadString("UNIONPAY", "mchtNo", "");//测试商户号
            string service;//服务名 必须 String(32) 固定值“ebapOrdQry0005”   
            string clientId = Ini.ReadString("UNIONPAY", "clientId", "");//测试编号
            // Unlike sale and refund, orderDesc comes from the INI, and mchtNo, clientId and
            // secret are used without Trim.
            string orderDesc = Ini.ReadString("UNIONPAY", "orderDesc", "");//订单描述
            // Each poll builds a fresh reqSsn from the current second, so polls two seconds apart
            // differ. The FlowNo suffix follows the last-six-characters rule.
            string reqSsn = _auo_param.CashNo + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);//方请求流水号
            string reqTime;//请求时间

            reqTime = DateTime.Now.ToString("yyyyMMddHHmmss");
            service = "ebapOrdQry0005";
            string secret = Ini.ReadString("UNIONPAY", "secret", "");

            //================================
            Km_Log.WriteLog("第"+i+"查询地址 ==> " + searchUrl, "", null);
            //待加签参数串
            string strsign = "mchtNo=" + mchtNo + "&orderDesc=" + orderDesc + "&signAlgorithm=SHA256WithRSA&clientId=" + clientId + "&reqSsn=" + reqSsn + "&reqTime=" + reqTime + "&origRespSsn=" + origRespSsn + "&origRespTime=" + origRespTime + "&service=" + service + "&secret=" + secret + "&txnAreaInfo=511381&orderAmt=" + _auo_param.SaleMoney + "";
            // orderAmt comes from SaleMoney's default ToString here, without the Trim used by sale
            // and refund.
            Km_Log.WriteLog("第"+i+"查询待加签参数串 ==> " + strsign.Replace("&secret=" + secret, "&secret=***"), "", null);

            //获取签名串
            string sign = CreateSign(privateKeyPath, privateKeyPassword, strsign);
            Km_Log.WriteLog("第"+i+"查询加签返回数据 ==> " + sign, "", null);
            //最终请求串
            string httpstr = searchUrl + '?' + EncodeQuery(strsign) + "&signature=" + Uri.EscapeDataString(sign);
            Km_Log.WriteLog("第"+i+"查询访问地址：" + httpstr.Replace("&secret=" + Uri.EscapeDataString(secret), "&secret=***"), "", null);
          
            try
            {
                RequestHelper r = new RequestHelper();
                string responseStr = r.SendDataByPost(httpstr, "", "application/json", "application/json");
                Km_Log.WriteLog("第"+i+"查询返回=====>：" + responseStr, "", null);

                SxesSearchReslutInfo search = JsonConvert.DeserializeObject<SxesSearchReslutInfo>(responseStr);
                // A JSON body of null leaves search null. The exception that follows goes to the
                // catch below, which returns 0 and lets polling continue.
                Km_Log.WriteLog("第"+i+"查询返回订单状态=====>：" + search.orderState, "", null);

                //返回“00”表示成功，“01”失败，“10”订单已生成 ，
                //“11”支付中， “12”转入退款，“13”关闭
                if (search.orderState == "00")
                {
                    // Only "00" returns 1. The response code and message are logged before
                    // returning.
                    Km_Log.WriteLog("第" + i.ToString() + "次查询返回：" + search.respCode + "错误描述：" + search.respMsg, "", null);
                    return 1;
                }
                else if (search.orderState == "10" || search.orderState == "11" ||
                            search.orderState == "12" || search.orderState == "13")
                {
                    // Any of 10, 11, 12 or 13 returns 0, so the loops keep polling on these
                    // states, including those listed above as refund or closed, until the 29-try
                    // limit.
                    return 0;
                }
                else
                {
                    Km_Log.WriteLog("第" + i.ToString() + "次查询返回：" + search.respCode + "错误描述：" + search.respMsg, "", null);
                    // Any other value returns -1 and stops the loop. That covers 01, a missing
                    // orderState and unlisted codes.
                    return -1;
                }
            }
            catch (Exception e)
            {
                string strerr = "第"+i+"查询函数返回数据：异常:" + e.Message.ToString();
                Km_Log.WriteLog(strerr, "", null);

                _auo_param.msg = "提示:" + strerr;
                // Network, parse and null-reply errors return 0 rather than -1, so one bad query
                // costs a single poll. msg still holds this error text unless a later outcome
                // overwrites it.
                return 0;//异常，继续查询                
            }
        }

        /// <summary>
        /// 自定义写打印小票
        /// </summary>
        /// <param name="path">文本路径</param>
        /// <param name="flowno">流水号</param>
        /// <param name="operno">操作员</param>
        /// <param name="datetime">日期</param>
        /// <param name="money">金额</param>
        /// <param name="trade_type">交易类型</param>
        /// <param name="respSsn">响应流水号</param>
        /// <param name="respTime">响应时间</param>
        public void WritePrintFile(string path,string flowno,string operno,string datetime,string money,string trade_type,string respSsn,string respTime)
        {
            // Builds a text receipt with CRLF line endings. Lines for an empty respSsn or respTime
            // are left out, while a null value still prints its label.
            StringBuilder sb = new StringBuilder();
            sb.Append("           POS签购单           \r\n");
            sb.Append("-------------------------------\r\n");
            sb.Append("流水号: " + flowno + "  操作员号: " + operno+"\r\n");
            sb.Append("日期时间: " + datetime + "\r\n");
            sb.Append("金额: RMB " + money +"\r\n");
            sb.Append("交易类型: " + trade_type + "\r\n");
            if (respSsn != "")
            {
                sb.Append("响应流水号：" + respSsn + "\r\n");
            }
            if (respTime != "")
            {
                sb.Append("响应时间：" + respTime + "\r\n");
            }
            sb.Append("-------------------------------\r\n");
            sb.Append("            仅供参考             \r\n");
            //把文本字符串构造成byte[]数组，为写入文件做准备
            byte[] Bytes = Encoding.Default.GetBytes(sb.ToString());
            //文件会自动创建的，不必事先创建
            FileStream Stream = new FileStream(path, FileMode.Create, FileAccess.Write);
            //写入文件
            Stream.Write(Bytes, 0, Bytes.Length);
            // FileMode.Create truncates any existing file. The bytes use Encoding.Default, which
            // is the machine's ANSI code page on .NET Framework and UTF-8 on .NET Core, so the
            // reader must use the same encoding.
            Stream.Close();
        }
        /// <summary>
        /// 生成签名
        /// </summary>
        /// <param name="pfxFilePath">签名证书路径（商户的私钥文件如：merchant.pfx）</param>
        /// <param name="pfxPassword">签名证书密码</param>
        /// <param name="strsign">签名参数字符串</param>
        /// <returns>签名sign值</returns>
        public string CreateSign(string pfxFilePath, string pfxPassword, string strsign)
        {
            //读取指定第一个签名证书文件
            X509Certificate2 x509 = new X509Certificate2(pfxFilePath, pfxPassword, X509KeyStorageFlags.Exportable);
            // The cast needs the certificate's key to be a CSP-based RSA key. A key of another
            // type throws InvalidCastException.
            RSACryptoServiceProvider provider = (RSACryptoServiceProvider)x509.PrivateKey;
            RSACryptoServiceProvider priprovider = new RSACryptoServiceProvider();
            // The Exportable flag allows the private parameters to be exported. They are imported
            // into a fresh provider, and that copy does the signing.
            priprovider.ImportParameters(provider.ExportParameters(true));

            //使用私钥生成签名sign
            byte[] param = Encoding.UTF8.GetBytes(strsign);
            // SignData with "SHA256" hashes the UTF-8 bytes and makes a PKCS#1 v1.5 RSA signature,
            // which the caller receives as Base64.
            byte[] sign = priprovider.SignData(param, "SHA256");

            return Convert.ToBase64String(sign);
        }

        /// <summary>
        /// Splits on every '&amp;' and percent-escapes only the text after the first '=' in each
        /// piece. "orderDesc=退货" becomes "orderDesc=%E9%80%80%E8%B4%A7". A piece without '=' passes
        /// through unchanged, and a value that contains '&amp;' is split at that point.
        /// </summary>
        private static string EncodeQuery(string query)
        {
            string[] pairs = query.Split('&');
            for (int k = 0; k < pairs.Length; k++)
            {
                int eq = pairs[k].IndexOf('=');
                if (eq >= 0)
                {
                    pairs[k] = pairs[k].Substring(0, eq + 1) + Uri.EscapeDataString(pairs[k].Substring(eq + 1));
                }
            }
            return string.Join("&", pairs);
        }
    }   

}

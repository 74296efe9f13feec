/*
 * Runs card, QR-code and wallet payments for the till through two channels. Card and QR operations
 * (sale, refund, void, sign-in, settlement, balance and reprint) send a short JSON command to the
 * native trans_proc export and read back a JSON reply carrying ret_code; the library's toprint.txt
 * is handed back as the receipt. Wallet sales and refunds instead build a key/value request, sign
 * it in createSign with an MD5 of the values plus KEY, and exchange it over a raw TCP socket
 * through HttpHelper; a sale whose outcome is unknown is polled through SearchOrder. Every entry
 * method stores its parameter object in _auo_param and reports through its msg and PrintFile
 * fields, mostly returning 1 for success and -1 otherwise. checksetting has to run before any
 * socket request so that the server address, the identifiers and KEY are loaded.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace talmenex.Km_UnionPayAll
{   
    /// <summary>
    /// 银联商务刷卡交易处理类
    /// </summary>
    public class Km_UnionPaynxds : Km_UnionPayClass
    {
        #region 全局变量
        /// <summary>
        /// IniFileStr and Ini both point at kmjxc.ini in the working directory as it stands when
        /// this object is built, so later directory changes made around the native calls do not
        /// move them. checksetting reads through Ini and hands IniFileStr to the settings dialog.
        /// </summary>
        public string IniFileStr = System.IO.Path.Combine(Environment.CurrentDirectory, "kmjxc.ini");
        private Km_IniFile Ini = new Km_IniFile(System.IO.Path.Combine(Environment.CurrentDirectory, "kmjxc.ini"));
        /// <summary>
        /// Receipt file for wallet transactions, placed in the application folder. WritePrintFile
        /// replaces its content on every successful wallet sale or refund, and that path is then
        /// handed back through PrintFile.
        /// </summary>
        string path = System.IO.Path.Combine(Km_Log.AppDir, "kmprintfile.txt");
        /// <summary>
        /// Just before each request this value is copied into IP and passed to HttpHelper, which
        /// parses it with IPAddress.Parse. It must therefore hold a bare IP address, not a host
        /// name or URL. Every call site uses port 18000.
        /// </summary>
        private string POSTURL = "";  //POS服务器
        /// <summary>
        /// MCHTID, POSID, BRANCHID and KEY start empty and are filled lazily by checksetting. Once
        /// filled, they stay for the life of this object and are not read from the ini file again.
        /// </summary>
        private string MCHTID = "";
        private string POSID = "";
        private string BRANCHID = "";
        private string KEY = "";
        /// <summary>
        /// Overwritten with POSTURL right before each socket request; nothing else assigns it.
        /// </summary>
        private string IP = "";
        public static string UnionType = "NXDS:示例商贸5*Km_UnionPaynxds";
        #endregion
        #region DLL接口
        /// <summary>
        /// Native entry point used for the card and QR operations. request holds a JSON command
        /// such as {"type": "01", ...}, and the library writes its JSON reply into response; every
        /// caller here gives response a capacity of 512. A return of 0 only means the call itself
        /// completed, and the business outcome is read from ret_code in the reply.
        /// </summary>
        [DllImport("C:\\oyc\\syjdll.dll", EntryPoint = "trans_proc", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int trans_proc(StringBuilder request, StringBuilder response);

        /// <summary>
        /// Called with the library folder before trans_proc in the sale, refund, sign-in,
        /// settlement, void and reprint paths.
        /// </summary>
        [DllImport("C:\\oyc\\syjdll.dll", EntryPoint = "SetUserDirectory", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int SetUserDirectory(string filepath);
        #endregion

        /// <summary>
        /// Parameter object of the most recent entry call. Each method reports back by writing msg
        /// and PrintFile on it. SearchOrder reads SaleMoney, FlowNo and OperNo from it, so SalePay
        /// must have set it for the same sale first.
        /// </summary>
        Km_UnionPayParm _auo_param;
        #region 
        /// <summary>
        /// 消费回调函数
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            // Returns 1 on success and -1 on any failure or cancellation, with the reason in msg.
            // The checks run in a fixed order: install folder, then DLL file, then payment type. A
            // missing library is therefore reported before any dialog opens.
            int result;
            string istype = "";
            string installdir = "c:\\oyc";
            _auo_param = auo_param;

            //检查安装路径
            if (!Directory.Exists(installdir))
            {
                _auo_param.msg = "请先在" + installdir + "目录下安装银联商务系统!";
                return -1;
            }
            if (!File.Exists(installdir + "\\syjdll.dll"))
            {
                _auo_param.msg = installdir + "目录下未找到动态库文件syjdll.dll!";
                return -1;
            }

            // MobilePay must be an integer string, because Int32.Parse throws here outside any try
            // block. From 5 upward the cashier picks card, wallet or QR in a dialog whose Returns
            // holds the chosen label. Below 5 the card path is forced without asking.
            if (Int32.Parse(_auo_param.MobilePay) >= 5)
            {
                Km_UnionPayway kmUnion = new Km_UnionPayway(_auo_param);
                kmUnion.ShowDialog();
                istype = kmUnion.Returns;
            }
            else
            {
                istype = "银行卡(F1)";
            }
            // Wallet payments bypass the native library completely and go through SalePay over a
            // TCP socket.
            if (istype == "微信支付宝(F2)") //MobilePay == 5 微信支付宝
            {
                try
                {
                    // SalePay itself only returns 1 or -1, so the result passes through unchanged;
                    // any exception it throws is turned into a -1 with the message below.
                    result = SalePay(_auo_param);
                    if (result == 1)
                    {
                        return 1;
                    }
                    return -1;
                }
                catch (Exception ex)
                {
                    string err = "UnionPay_sale 返回数据：异常:" + ex.Message.ToString();
                    Km_Log.WriteLog(err);
                    _auo_param.msg = "提示:" + err;
                    return -1;
                }
            }
            else if (istype == "银行卡(F1)" || istype == "银联二维码(F3)")
            {
                // Amount in cents, zero-padded to twelve digits. A SaleMoney of 12.34 becomes 1234
                // and then "000000001234". Convert.ToInt32 rounds to the nearest whole cent. An
                // amount beyond Int32 cents throws here, before the try block, so that exception
                // reaches the caller.
                string amount = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
                string cmd;
                if (istype == "银联二维码(F3)")
                {
                    // Dialog mode "N" asks for the scanned QR code; an empty Returns means the
                    // cashier cancelled.
                    Km_UnionPaywayInfo kmUnion2 = new Km_UnionPaywayInfo("N");
                    kmUnion2.ShowDialog();
                    string QrcodeMoney = kmUnion2.Returns;
                    if(QrcodeMoney == "")
                    {
                        _auo_param.msg = "取消二维码消费操作！";
                        return -1;
                    }
                    // The scanned code travels in track3 behind the fixed prefix YLM. The JSON is
                    // assembled by string concatenation, so the code and amount are inserted
                    // exactly as they are.
                    cmd = "{\"type\": \"01\", \"amount\": \"" + amount + "\", \"track3\": \"YLM" + QrcodeMoney + "\"}";
                }
                else
                {
                    cmd = "{\"type\": \"01\", \"amount\": \"" + amount + "\"}";
                }
                StringBuilder request = new StringBuilder(cmd);
                StringBuilder response = new StringBuilder(512);
                try
                {
                    Km_Log.WriteLog("UnionPay", "NXDS.UnionPay_Sale 传入参数:" + request.ToString());
                    // The library folder is set right before the call, and the current directory
                    // is put back to Km_Log.AppDir as soon as the native call returns, whatever
                    // the library did to it meanwhile.
                    SetUserDirectory("C:\\oyc");
                    result = trans_proc(request, response);
                    Directory.SetCurrentDirectory(Km_Log.AppDir);
                    Km_Log.WriteLog("UnionPay", "NXDS.UnionPay_Sale 传出参数:" + response.ToString());


                    // The reply is parsed before result is checked. A reply that is not valid JSON
                    // therefore throws and lands in the catch below even when result is nonzero.
                    // An empty reply parses to null, which then fails on ret_code when result is
                    // 0.
                    NDSPayReslutInfo nrobj = JsonConvert.DeserializeObject<NDSPayReslutInfo>(response.ToString());
                    if (result == 0)
                    {
                        // Only ret_code "00" counts as approved. Any other code is reported in msg
                        // together with the code itself.
                        if (nrobj.ret_code != "00")
                        {
                            _auo_param.msg = "消费交易失败！响应码：" + nrobj.ret_code;
                            Km_Log.WriteLog("UnionPay", "消费交易失败！响应码：" + nrobj.ret_code);
                            return -1;
                        }
                        _auo_param.msg = "消费成功";
                        Km_Log.WriteLog("UnionPay", "消费成功！响应码：" + nrobj.ret_code);
                        // The receipt comes from toprint.txt in the library folder. PrintFile is
                        // set only when that file exists; without it the sale still succeeds, just
                        // with no print file.
                        string Cardfile = "C:\\oyc" + "\\toprint.txt";
                        if (File.Exists(Cardfile))
                        {
                            _auo_param.PrintFile = Cardfile;
                        }
                        return 1;
                    }
                    else
                    {
                        _auo_param.msg = "刷卡交易失败！返回值：" + result.ToString();
                        Km_Log.WriteLog("UnionPay", "刷卡交易失败！返回值：" + result.ToString());
                        return -1;
                    }
                }
                catch (Exception ex)
                {
                    string err = "UnionPay_Sale 异常：" + ex.Message.ToString();
                    Km_Log.WriteLog("UnionPay", err);
                    _auo_param.msg = "提示:" + err;
                    return -1;
                }            
            }
            else
            {
                // Any other dialog result, including an empty one from closing the dialog, is
                // treated as a cancelled sale.
                _auo_param.msg = "消费交易取消!";
                return -1;
            }
        }

        /// <summary>
        /// 微信支付宝消费函数
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public int SalePay(Km_UnionPayParm auo_param)
        {
            // Wallet sale over a socket. It checks the authorization level and the settings, reads
            // the customer's payment code, sends a signed SST003 request, and polls with
            // SearchOrder when the reply leaves the outcome open. It returns only 1 or -1.
            _auo_param = auo_param;
            string errmsg = "";
            Dictionary<string, string> m_Dictionarys = new Dictionary<string, string>();        
            _auo_param = auo_param;
            // The same MobilePay floor of 5 as in UnionPay_Sale applies here, so calling this
            // method directly at a lower level fails with a message.
            if (Int32.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            // checksetting may open a dialog to collect missing settings. A false result means
            // they are still incomplete, and errmsg then carries the dialog's text.
            if (!this.checksetting(out errmsg))
            {
                _auo_param.msg = errmsg;
                return -1;
            }

            // Dialog mode "W" returns the scanned payment code; empty means cancelled.
            Km_UnionPaywayInfo kmpaywayinfo = new Km_UnionPaywayInfo("W");
            kmpaywayinfo.ShowDialog();
            string auth_code = kmpaywayinfo.Returns;
            if(auth_code == "")
            {
                _auo_param.msg = "取消微信支付宝消费操作！";
                return -1;
            }

            DateTime sTime0 = DateTime.Now;
            string ntime = sTime0.ToString("yyyyMMddHHmmss");
            // Order id is the 14-digit timestamp followed by the last six characters of "000000" +
            // FlowNo. A FlowNo of "42" gives "00000042", then "000042", for a 20-character id. A
            // FlowNo longer than six characters keeps only its last six.
            string outorderid = ntime + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

            // Keys are added in a fixed order because createSign joins the values in enumeration
            // order to form the signed text. Reordering these lines changes the signature.
            m_Dictionarys.Add("FUNCODE", "SST003");
            m_Dictionarys.Add("MCHTID", MCHTID);
            m_Dictionarys.Add("POSID", POSID);
            m_Dictionarys.Add("BRANCHID", BRANCHID);
            m_Dictionarys.Add("AUTH_CODE", auth_code);
            m_Dictionarys.Add("OUTORDERID", outorderid);
            // Amount in cents without padding, so 12.34 becomes "1234". This differs from the
            // twelve-digit form sent to the native library.
            m_Dictionarys.Add("AMOUNT", (Convert.ToInt32(_auo_param.SaleMoney * 100)).ToString());
            m_Dictionarys.Add("NTIME", ntime);

            IP = POSTURL;
            string rObjson, sign;
            createSign(m_Dictionarys, out rObjson, out sign);
            Km_Log.WriteLog(string.Format("消费函数请求Json=====>：{0} 签名:{1} ", rObjson, sign));
            // The result is never null. On a connection failure or exception HttpHelper returns an
            // error text instead, which fails the FUNCODE test below and is shown as the reason.
            string result = Km_UnionPaynxds.HttpHelper.SocketSendReceive(rObjson, IP, 18000);
            Km_Log.WriteLog("消费函数银行返回=====>：" + result);
            // An empty string means the server sent nothing before the single read returned zero
            // bytes.
            if (result == "")
            {
                _auo_param.msg = "消费失败：发起消费请求未得到响应报文！";
                Km_Log.WriteLog("消费失败：发起消费请求未得到响应报文！");
                return -1;
            }
            else if (result.Contains("\"FUNCODE\"") == false)
            {
                // A reply lacking the quoted key "FUNCODE" is not parsed as JSON; its raw text is
                // shown to the cashier and logged as the failure reason.
                _auo_param.msg = "消费失败：原因：" + result;
                Km_Log.WriteLog("消费失败：原因：" + result);
                return -1;
            }
            else
            {
                NXDS_RESULT nr = JsonConvert.DeserializeObject<NXDS_RESULT>(result);
                // SUCCESS "00" is a definite approval. The receipt is written locally here because
                // the wallet path gets no toprint.txt from the library.
                if (nr.SUCCESS == "00")
                {
                    _auo_param.msg = "消费成功";
                    Km_Log.WriteLog("UnionPay_sale 消费成功！");

                    string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    string bankname = "";
                    // PAYTYPE values WXPAY and ALIPAY get a wallet name in front of the trade
                    // type. Any other value leaves the name empty, so the type reads just "消费/
                    // SALE".
                    if (nr.PAYTYPE == "WXPAY")
                    {
                        bankname = "微信";
                    }
                    else if (nr.PAYTYPE == "ALIPAY")
                    {
                        bankname = "支付宝";
                    }
                    else
                    {
                        bankname = "";
                    }

                    // The receipt shows our generated order id as the request id and the server's
                    // ORDERID as the merchant order number. PrintFile is set only if a file now
                    // exists at path.
                    WritePrintFile(path, flowno, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddhhmmss"), _auo_param.SaleMoney.ToString(), bankname + "消费/ SALE", outorderid, nr.ORDERID, "");
                    if (File.Exists(path))
                    {
                        _auo_param.PrintFile = path;
                    }
                    return 1;
                }
                else
                {   //“00”为明确成功；IN为不明状态；“01”为明确失败
                    //陷入循环，每隔三秒请求一次
                    if (nr.ADDI == "IN")
                    {
                        // ADDI "IN" means the outcome is still unknown. The loop runs twice, with
                        // i = 0 and i = 2, and sleeps three seconds before each query, so the wait
                        // is about six seconds plus two round trips. A query result of 0 (still
                        // open) moves on to the next pass. The value of i only labels the log
                        // lines in SearchOrder.
                        for (int i = 0; i < 4; i += 2)
                        {
                            Thread.Sleep(3000);
                            int ret = SearchOrder(outorderid, (Convert.ToInt32(_auo_param.SaleMoney * 100)).ToString(), i.ToString());
                            if (ret == 1)
                                return 1;

                            if (ret == -1)
                                return -1;
                        }
                        // If both polls stay open, the sale is reported as failed, and msg asks
                        // the cashier to check the result by hand. Nothing further is sent to the
                        // server.
                        _auo_param.msg = "消费失败:交易结果未知，请手动查询交易结果！";
                        return -1;
                    }
                    else
                    {
                        // Any other ADDI text is passed to the cashier as the failure reason.
                        _auo_param.msg = "消费失败:" + nr.ADDI;
                        return -1;
                    }
                }
            }           
        }

        /// <summary>
        /// 消费单查询
        /// </summary>
        /// <param name="outorDerid"></param>
        /// <param name="aMount"></param>
        /// <returns></returns>
        int SearchOrder(string outorDerid, string aMount,string i)
        {         

            // Queries an order's status with SST002. It returns 1 when paid, -1 on a definite
            // failure or on any transport, format or parsing error, and 0 when the status is still
            // open, which tells the SalePay loop to try again. On payment it writes the same
            // receipt as a direct approval.
            DateTime sTime0 = DateTime.Now;
            string ntime = sTime0.ToString("yyyyMMddHHmmss");

            //微信订单号OUTORDERID 由于微信支付转换可能不一样。
            Dictionary<string, string> m_Dictionarys = new Dictionary<string, string>();
            // Same signing rule as SalePay: the order in which the keys are added fixes the signed
            // text.
            m_Dictionarys.Add("FUNCODE", "SST002");
            m_Dictionarys.Add("MCHTID", MCHTID);
            m_Dictionarys.Add("POSID", POSID);
            m_Dictionarys.Add("BRANCHID", BRANCHID);
            m_Dictionarys.Add("OUTORDERID", outorDerid);
            // AMOUNT is taken from _auo_param.SaleMoney, so _auo_param must still hold the
            // parameter of the sale being queried.
            m_Dictionarys.Add("AMOUNT", (Convert.ToInt32(_auo_param.SaleMoney * 100)).ToString());
            m_Dictionarys.Add("NTIME", ntime);

            IP = POSTURL;
            string rObjson, sign;
            createSign(m_Dictionarys, out rObjson, out sign);
            Km_Log.WriteLog(string.Format("消费订单查询函数请求Json=====>：{0} 签名:{1} ", rObjson, sign));
            Km_Log.WriteLog("第 " + i+ "查询交易 ");
            try
            {
                // Transport errors come back as text rather than exceptions, so they fail the
                // checks below instead of reaching the catch.
                string result = Km_UnionPaynxds.HttpHelper.SocketSendReceive(rObjson, IP, 18000);
                Km_Log.WriteLog("消费订单查询函数银行返回=====>：" + result);

                if (result == "")
                {
                    _auo_param.msg = "查询失败：发起查询请求未得到响应报文！";
                    Km_Log.WriteLog("查询失败：发起查询请求未得到响应报文！");
                    return -1;
                }
                else if (result.Contains("\"FUNCODE\"") == false)
                {
                    _auo_param.msg = "消费失败：原因：" + result;
                    Km_Log.WriteLog("消费失败：原因：" + result);
                    return -1;
                }
                else
                {
                    NXDS_RESULT nr = JsonConvert.DeserializeObject<NXDS_RESULT>(result);
                    Km_Log.WriteLog("第 " + i + "查询交易  指令结果状态："+ nr.SUCCESS + " ,支付结果状态："+ nr.PAYRESULT);
                    // Only PAYRESULT decides the outcome here. SUCCESS is written to the log but
                    // not tested.
                    if (nr.PAYRESULT == "00")
                    {
                        _auo_param.msg = "消费成功";
                        Km_Log.WriteLog("UnionPay_sale 消费成功！");

                        string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        string bankname = "";
                        if (nr.PAYTYPE == "WXPAY")
                        {
                            bankname = "微信";
                        }
                        else if (nr.PAYTYPE == "ALIPAY")
                        {
                            bankname = "支付宝";
                        }
                        else
                        {
                            bankname = "";
                        }

                        WritePrintFile(path, flowno, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddhhmmss"), _auo_param.SaleMoney.ToString(), bankname + "消费/ SALE", outorDerid, nr.ORDERID, "");
                        if (File.Exists(path))
                        {
                            _auo_param.PrintFile = path;
                        }
                        return 1;
                    }
                    else
                    {   //“00”为明确成功；IN为不明状态；“01”为明确失败                               
                            // Any PAYRESULT other than "00" or "01", including a missing one,
                            // returns 0 and leaves msg untouched, so the loop keeps polling.
                            if (nr.PAYRESULT != "01")
                                return 0;
                            _auo_param.msg = "交易失败，查询结果状态：" + nr.PAYRESULT;
                            return -1;                    
                    }
                }           

            }
            catch (Exception ex)
            {
                // Exceptions, for example from JSON parsing, count as a definite failure (-1), and
                // that stops the polling loop at once.
                string err = "查询函数返回数据：异常:" + ex.Message.ToString();
                Km_Log.WriteLog(err);
                _auo_param.msg = "提示:" + err;
                return -1;
            }
        }


        /// <summary>
        /// 退货回调函数
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            // Refund entry point with the same install checks and type choice as UnionPay_Sale.
            // Only the wallet label is tested by name: every other choice, including an empty one,
            // takes the native refund path with command type "30".
            int result;
            string istype = "";
            string installdir = "c:\\oyc";
            _auo_param = auo_param;

            //检查安装路径
            if (!Directory.Exists(installdir))
            {
                _auo_param.msg = "请先在" + installdir + "目录下安装银联商务系统!";
                return -1;
            }
            if (!File.Exists(installdir + "\\syjdll.dll"))
            {
                _auo_param.msg = installdir + "目录下未找到动态库文件syjdll.dll!";
                return -1;
            }

            if (Int32.Parse(_auo_param.MobilePay) >= 5)
            {
                Km_UnionPayway kmUnion = new Km_UnionPayway(_auo_param);
                kmUnion.ShowDialog();
                istype = kmUnion.Returns;
            }
            else
            {
                istype = "银行卡(F1)";
            }
            if (istype == "微信支付宝(F2)") //MobilePay == 5 微信支付宝
            {
                try
                {
                    // ReturnPay only returns 1 or -1, so the result passes through unchanged.
                    result = ReturnPay(_auo_param);
                    if (result == 1)
                    {
                        return 1;
                    }

                    return -1;
                }
                catch (Exception ex)
                {
                    string err = "UnionPay_Return 返回数据：异常:" + ex.Message.ToString();
                    Km_Log.WriteLog(err);
                    _auo_param.msg = "提示:" + err;
                    return -1;
                }
            }
            else
            {
                // Twelve-digit cents, as in the sale path, and computed before the try block in
                // the same way.
                string amount = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
                string cmd;
                if (istype == "银联二维码(F3)")
                {
                    // Dialog mode "N1" collects the QR code for a refund; an empty Returns means
                    // cancelled.
                    Km_UnionPaywayInfo kmUnion2 = new Km_UnionPaywayInfo("N1");
                    kmUnion2.ShowDialog();
                    string QrcodeMoney = kmUnion2.Returns;
                    if (QrcodeMoney == "")
                    {
                        _auo_param.msg = "取消二维码退货操作！";
                        return -1;
                    }
                    cmd = "{\"type\": \"30\", \"amount\": \"" + amount + "\",\"track3\":\"YLM" + QrcodeMoney + "\"}";
                }
                else
                {
                    // RetType is set only while the form is open and is cleared again before
                    // Returns is checked, so it does not carry over into later calls.
                    _auo_param.RetType = "退货";
                    // The second argument is the form's field prompt string, passed exactly as it
                    // stands.
                    Km_UnionRetMemoBankForm_new kmUnionRetF = new Km_UnionRetMemoBankForm_new(_auo_param, "系统参考号_12/交易日期_4/");         //银联
                    kmUnionRetF.ShowDialog();
                    _auo_param.RetType = "";
                    if (kmUnionRetF.Returns == "")
                    {
                        _auo_param.msg = "取消银联退货交易操作";
                        return -1;
                    }
                    // track2 carries THM followed by the trimmed OrgSerialNo and OrgAuthId written
                    // straight after each other, with no separator between them.
                    cmd = "{\"type\": \"30\", \"amount\": \"" + amount + "\",\"track2\":\"THM" + kmUnionRetF.OrgSerialNo.Trim() + kmUnionRetF.OrgAuthId.Trim() + "\"}";         //银联
                }
                StringBuilder request = new StringBuilder(cmd);
                StringBuilder response = new StringBuilder(512);
                try
                {
                    Km_Log.WriteLog("UnionPay", "NXDS.UnionPay_Return 传入参数:" + request.ToString());
                    // Same directory handling as the sale: the library folder is set before the
                    // call, and the working directory is restored to Km_Log.AppDir afterwards.
                    SetUserDirectory("C:\\oyc");
                    result = trans_proc(request, response);
                    Directory.SetCurrentDirectory(Km_Log.AppDir);
                    Km_Log.WriteLog("UnionPay", "NXDS.UnionPay_Return 传出参数:" + response.ToString());

                    // Parsed before result is checked, as in the sale path, so invalid JSON ends
                    // in the catch.
                    NDSPayReslutInfo nrobj = JsonConvert.DeserializeObject<NDSPayReslutInfo>(response.ToString());
                    if (result == 0)
                    {
                        if (nrobj.ret_code != "00")
                        {
                            _auo_param.msg = "退货交易失败！响应码：" + nrobj.ret_code;
                            Km_Log.WriteLog("UnionPay", "退货交易失败！响应码：" + nrobj.ret_code);
                            return -1;
                        }
                        _auo_param.msg = "退货成功";
                        Km_Log.WriteLog("UnionPay", "退货成功！响应码：" + nrobj.ret_code);
                        // PrintFile is set only when the library has left a toprint.txt behind.
                        string Cardfile = "C:\\oyc" + "\\toprint.txt";
                        if (File.Exists(Cardfile))
                        {
                            _auo_param.PrintFile = Cardfile;
                        }
                        return 1;
                    }
                    else
                    {
                        _auo_param.msg = "退货交易失败！返回值：" + result.ToString();
                        Km_Log.WriteLog("UnionPay", "刷卡交易失败！返回值：" + result.ToString());
                        return -1;
                    }
                }
                catch (Exception ex)
                {
                    string err = "UnionPay_Return 异常：" + ex.Message.ToString();
                    Km_Log.WriteLog("UnionPay", err);
                    _auo_param.msg = "提示:" + err;
                    return -1;
                }
            }              
        }

        /// <summary>
        /// 微信支付宝退货函数
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public int ReturnPay(Km_UnionPayParm auo_param)
        {
            // Wallet refund. After the same level and settings checks as SalePay, it asks for the
            // original order id and sends a signed SST004 request. There is no polling: any
            // SUCCESS other than "00" is reported as a failure at once.
            string errmsg = "";
            string auth_code;
            Dictionary<string, string> m_Dictionarys = new Dictionary<string, string>();
            _auo_param = auo_param;
            if (Int32.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            if (!this.checksetting(out errmsg))
            {
                _auo_param.msg = errmsg;
                return -1;
            }

            // Dialog mode "D" returns the original order id to refund, which is kept in auth_code;
            // empty means cancelled.
            Km_UnionPaywayInfo kmpaywayinfo = new Km_UnionPaywayInfo("D");
            kmpaywayinfo.ShowDialog();
            auth_code = kmpaywayinfo.Returns;   //存放原订单号
            if (auth_code == "")
            {
                _auo_param.msg = "取消微信支付宝退货操作!";
                return -1;
            }

            DateTime sTime0 = DateTime.Now;
            string ntime = sTime0.ToString("yyyyMMddHHmmss");
            string outorderid = ntime + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

            m_Dictionarys.Add("FUNCODE", "SST004");
            m_Dictionarys.Add("MCHTID", MCHTID);
            m_Dictionarys.Add("POSID", POSID);
            m_Dictionarys.Add("BRANCHID", BRANCHID);
            // AMOUNT and REFAMOUNT are both the current SaleMoney in cents. The amount refunded is
            // therefore whatever the caller put in SaleMoney, e.g. 12.34 sends "1234" twice.
            m_Dictionarys.Add("AMOUNT", (Convert.ToInt32(_auo_param.SaleMoney * 100)).ToString());
            m_Dictionarys.Add("REFORDERID", auth_code);
            m_Dictionarys.Add("REFAMOUNT", (Convert.ToInt32(_auo_param.SaleMoney * 100)).ToString());
            m_Dictionarys.Add("NTIME", ntime);

            IP = POSTURL;
            string rObjson, sign;
            // Signed and serialized exactly as in SalePay. The key order above fixes the signed
            // text.
            createSign(m_Dictionarys, out rObjson, out sign);
            Km_Log.WriteLog(string.Format("退货函数请求Json=====>：{0} 签名:{1} ", rObjson, sign));
            string result = Km_UnionPaynxds.HttpHelper.SocketSendReceive(rObjson, IP, 18000);
            Km_Log.WriteLog("退货函数银行返回=====>：" + result);
            // Same reply checks as SalePay: an empty text means no reply, and a text without
            // "FUNCODE" is an error text.
            if (result == "")
            {
                _auo_param.msg = "退货失败：发起退货请求未得到响应报文！";
                Km_Log.WriteLog("退货失败：发起退货请求未得到响应报文！");
                return -1;
            }
            else if (result.Contains("\"FUNCODE\"") == false)
            {
                _auo_param.msg = "消费失败：原因：" + result;
                Km_Log.WriteLog("消费失败：原因：" + result);
                return -1;
            }
            else
            {
                NXDS_RESULT nr = JsonConvert.DeserializeObject<NXDS_RESULT>(result);
                // SUCCESS "00" is the only value accepted as a completed refund.
                if (nr.SUCCESS =="00")
                {
                    _auo_param.msg = "退货成功";
                    Km_Log.WriteLog("UnionPay_sale 退货成功！");

                    string bankname = "";
                    if (nr.PAYTYPE == "WXPAY")
                    {
                        bankname = "微信";
                    }
                    else if (nr.PAYTYPE == "ALIPAY")
                    {
                        bankname = "支付宝";
                    }
                    else
                    {
                        bankname = "";
                    }
                    string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    // The refund receipt has no request id and shows the original order id as the
                    // merchant order number, labelled "退货/ RETURN".
                    WritePrintFile(path, flowno, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddhhmmss"), _auo_param.SaleMoney.ToString(), bankname + "退货/ RETURN", "", auth_code, "");
                    if (File.Exists(path))
                    {
                        _auo_param.PrintFile = path;
                    }
                    return 1;
                }
                else
                {
                    // The returned SUCCESS code itself is shown as the reason.
                    _auo_param.msg = "退货失败，返回码："+ nr.SUCCESS;
                    return -1;
                }
            }                     
        }

        /// <summary>
        /// 签到
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            // Sign-in through the native library with command type "12". Success needs both result
            // 0 and ret_code "00". No print file is produced.
            _auo_param = auo_param;
            if (!File.Exists("C:\\oyc\\syjdll.dll"))
            {
                _auo_param.msg = "C:\\oyc目录下未找到动态库文件syjdll.dll!";
                return -1;
            }
            int result;
            string cmd = "{\"type\": \"12\"}";
            StringBuilder request = new StringBuilder(cmd);
            StringBuilder response = new StringBuilder(512);

            try
            {
                Km_Log.WriteLog("UnionPay", "NXDS.UnionPay_Signin 传入参数:" + request.ToString());
                SetUserDirectory("C:\\oyc");
                result = trans_proc(request, response);
                Directory.SetCurrentDirectory(Km_Log.AppDir);
                Km_Log.WriteLog("UnionPay", "NXDS.UnionPay_Signin 传出参数:" + response.ToString());

                // The reply is parsed before result is checked, so a non-JSON reply ends in the
                // catch.
                NDSPayReslutInfo nrobj = JsonConvert.DeserializeObject<NDSPayReslutInfo>(response.ToString());
                if (result == 0)
                {
                    if (nrobj.ret_code != "00")
                    {
                        _auo_param.msg = "签到交易失败！响应码：" + nrobj.ret_code;
                        Km_Log.WriteLog("UnionPay", "签到交易失败！响应码：" + nrobj.ret_code);
                        return -1;
                    }
                    _auo_param.msg = "签到成功";
                    Km_Log.WriteLog("UnionPay", "签到成功！响应码：" + nrobj.ret_code);
                    return 1;
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败！返回值：" + result.ToString();
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败！返回值：" + result.ToString());
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string err = "UnionPay_Signin 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", err);
                _auo_param.msg = "提示:" + err;
                return -1;
            }
        }

        /// <summary>
        /// 结算
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Settle(Km_UnionPayParm auo_param)
        {
            // Settlement through the native library with command type "05". On success the
            // library's toprint.txt, if present, becomes the print file.
            _auo_param = auo_param;
            if (!File.Exists("C:\\oyc\\syjdll.dll"))
            {
                _auo_param.msg = "C:\\oyc目录下未找到动态库文件syjdll.dll!";
                return -1;
            }
            int result;
            string cmd = "{\"type\": \"05\"}";
            StringBuilder request = new StringBuilder(cmd);
            StringBuilder response = new StringBuilder(512);

            try
            {
                Km_Log.WriteLog("UnionPay", "NXDS.UnionPay_Settle 传入参数:" + request.ToString());
                SetUserDirectory("C:\\oyc");
                result = trans_proc(request, response);
                Directory.SetCurrentDirectory(Km_Log.AppDir);
                Km_Log.WriteLog("UnionPay", "NXDS.UnionPay_Settle 传出参数:" + response.ToString());

                // The reply is parsed before result is checked, as in the other native calls.
                NDSPayReslutInfo nrobj = JsonConvert.DeserializeObject<NDSPayReslutInfo>(response.ToString());
                if (result == 0)
                {
                    if (nrobj.ret_code != "00")
                    {
                        _auo_param.msg = "结算交易失败！响应码：" + nrobj.ret_code;
                        Km_Log.WriteLog("UnionPay", "结算交易失败！响应码：" + nrobj.ret_code);
                        return -1;
                    }
                    _auo_param.msg = "结算成功";
                    Km_Log.WriteLog("UnionPay", "结算成功！响应码：" + nrobj.ret_code);
                    string Cardfile = "C:\\oyc" + "\\toprint.txt";
                    if (File.Exists(Cardfile))
                    {
                        _auo_param.PrintFile = Cardfile;
                    }
                    return 1;
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败！返回值：" + result.ToString();
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败！返回值：" + result.ToString());
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string err = "UnionPay_Settle 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", err);
                _auo_param.msg = "提示:" + err;
                return -1;
            }
        }

        /// <summary>
        /// 查余
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Balance(Km_UnionPayParm auo_param)
        {
            // Balance enquiry through the native library with command type "17". Success needs
            // result 0 and ret_code "00", and no print file is set.
            _auo_param = auo_param;
            if (!File.Exists("C:\\oyc\\syjdll.dll"))
            {
                _auo_param.msg = "C:\\oyc目录下未找到动态库文件syjdll.dll!";
                return -1;
            }
            int result;
            string cmd = "{\"type\": \"17\"}";
            StringBuilder request = new StringBuilder(cmd);
            StringBuilder response = new StringBuilder(512);

            try
            {
                Km_Log.WriteLog("UnionPay", "NXDS.UnionPay_Balance 传入参数:" + request.ToString());
                result = trans_proc(request, response);
                Km_Log.WriteLog("UnionPay", "NXDS.UnionPay_Balance 传出参数:" + response.ToString());

                // A reply that is not JSON throws here and is reported through the catch.
                NDSPayReslutInfo nrobj = JsonConvert.DeserializeObject<NDSPayReslutInfo>(response.ToString());
                if (result == 0)
                {
                    if (nrobj.ret_code != "00")
                    {
                        _auo_param.msg = "查余交易失败！响应码：" + nrobj.ret_code;
                        Km_Log.WriteLog("UnionPay", "查余交易失败！响应码：" + nrobj.ret_code);
                        return -1;
                    }
                    _auo_param.msg = "查余成功";
                    Km_Log.WriteLog("UnionPay", "查余成功！响应码：" + nrobj.ret_code);
                    return 1;
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败！返回值：" + result.ToString();
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败！返回值：" + result.ToString());
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string err = "UnionPay_Balance 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", err);
                _auo_param.msg = "提示:" + err;
                return -1;
            }
        }

        /// <summary>
        /// 撤销回调函数
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            // Void of an earlier card transaction. It asks for the original voucher number through
            // the form and sends type "02" with the current amount and that number in addi.
            _auo_param = auo_param;
            if (!File.Exists("C:\\oyc\\syjdll.dll"))
            {
                _auo_param.msg = "C:\\oyc目录下未找到动态库文件syjdll.dll!";
                return -1;
            }

            // Twelve-digit cents, as in the sale path. The void carries the current SaleMoney, not
            // an amount read back from the original transaction.
            string amount = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");

            // RetType is set only while the form is open and cleared before its result is checked.
            _auo_param.RetType = "撤销交易";
            Km_UnionRetMemoBankForm_new kmUnivonRetF = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易凭证号_12/");
            kmUnivonRetF.ShowDialog();
            _auo_param.RetType = "";
            if (kmUnivonRetF.Returns == "")
            {
                _auo_param.msg = "取消银联撤销交易操作";
                return -1;
            }

            // Only OrgSerialNo from the form is used here, trimmed and placed in addi.
            string cmd = "{\"type\": \"02\", \"amount\": \"" + amount + "\",\"addi\":\"" + kmUnivonRetF.OrgSerialNo.Trim() + "\"}";
            StringBuilder request = new StringBuilder(cmd);
            StringBuilder response = new StringBuilder(512);
            int result;

            try
            {
                Km_Log.WriteLog("UnionPay", "NXDS.UnionPay_Recall 传入参数:" + request.ToString());
                SetUserDirectory("C:\\oyc");
                result = trans_proc(request, response);
                Directory.SetCurrentDirectory(Km_Log.AppDir);
                Km_Log.WriteLog("UnionPay", "NXDS.UnionPay_Recall 传出参数:" + response.ToString());

                NDSPayReslutInfo nrobj = JsonConvert.DeserializeObject<NDSPayReslutInfo>(response.ToString());
                if (result == 0)
                {
                    if (nrobj.ret_code != "00")
                    {
                        _auo_param.msg = "撤销交易失败！响应码：" + nrobj.ret_code;
                        Km_Log.WriteLog("UnionPay", "撤销交易失败！响应码：" + nrobj.ret_code);
                        return -1;
                    }
                    _auo_param.msg = "撤销成功";
                    Km_Log.WriteLog("UnionPay", "撤销成功！响应码：" + nrobj.ret_code);
                    string Cardfile = "C:\\oyc" + "\\toprint.txt";
                    if (File.Exists(Cardfile))
                    {
                        _auo_param.PrintFile = Cardfile;
                    }
                    return 1;
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败！返回值：" + result.ToString();
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败！返回值：" + result.ToString());
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string err = "UnionPay_Recall 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", err);
                _auo_param.msg = "提示:" + err;
                return -1;
            }
        }

        /// <summary>
        /// 银联外卡重打印上一笔交易功能
        /// </summary>
        /// <param name="auo_param"></param>
        /// <returns></returns>
        public override int UnionPay_Reprint(Km_UnionPayParm auo_param)
        {
            // Reprints the last transaction with type "19". A MobilePay below 2 is refused with a
            // message but still returns 1, so callers see success with no print file set.
            _auo_param = auo_param;
            if (!File.Exists("C:\\oyc\\syjdll.dll"))
            {
                _auo_param.msg = "C:\\oyc目录下未找到动态库文件syjdll.dll!";
                return -1;
            }
            //银行卡 MobilePay == 1银联外卡    2 银联内卡  3微信  4支付宝  5微信支付宝 根据该函数要求7为MIS内卡  8微信 9支付宝  10微信支付宝
            string cmd;
            // Int32.Parse throws on a non-numeric MobilePay. Here that happens before the try
            // block, so the exception reaches the caller.
            if (Int32.Parse(_auo_param.MobilePay) >= 2)
            {
                cmd = "{\"type\": \"19\"}";

            }
            else
            {
                _auo_param.msg = "银行卡不支持重打印！";
                return 1;
            }
            int result;
            StringBuilder request = new StringBuilder(cmd);
            StringBuilder response = new StringBuilder(512);

            try
            {
                Km_Log.WriteLog("UnionPay", "NXDS.UnionPay_Reprint 传入参数:" + request.ToString());
                SetUserDirectory("C:\\oyc");
                result = trans_proc(request, response);
                Directory.SetCurrentDirectory(Km_Log.AppDir);
                Km_Log.WriteLog("UnionPay", "NXDS.UnionPay_Reprint 传出参数:" + response.ToString());

                NDSPayReslutInfo nrobj = JsonConvert.DeserializeObject<NDSPayReslutInfo>(response.ToString());
                if (result == 0)
                {
                    if (nrobj.ret_code != "00")
                    {
                        _auo_param.msg = "重打上一笔交易失败！响应码：" + nrobj.ret_code;
                        Km_Log.WriteLog("UnionPay", "重打上一笔交易失败！响应码：" + nrobj.ret_code);
                        return -1;
                    }
                    _auo_param.msg = "重打上一笔成功";
                    Km_Log.WriteLog("UnionPay", "重打上一笔成功！响应码：" + nrobj.ret_code);
                    // The reprinted slip is the library's toprint.txt, used only if it exists.
                    string Cardfile = "C:\\oyc" + "\\toprint.txt";
                    if (File.Exists(Cardfile))
                    {
                        _auo_param.PrintFile = Cardfile;
                    }
                    return 1;
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败！返回值：" + result.ToString();
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败！返回值：" + result.ToString());
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string err = "UnionPay_Reprint 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", err);
                _auo_param.msg = "提示:" + err;
                return -1;
            }
        }

        public override int UnionPay_Reprint_Anyone(Km_UnionPayParm auo_param)
        {
            // Reprints a chosen transaction. After the same MobilePay check as UnionPay_Reprint,
            // it asks for the original serial number and sends type "19" with the amount and that
            // number in addi. Without addi, the same type "19" reprints only the last transaction.
            _auo_param = auo_param;
            if (!File.Exists("C:\\oyc\\syjdll.dll"))
            {
                _auo_param.msg = "C:\\oyc目录下未找到动态库文件syjdll.dll!";
                return -1;
            }

            string cmd;
            // Computed before the MobilePay check, so an overflowing amount throws even on the
            // refused path.
            string amount = Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000");
            if (Int32.Parse(_auo_param.MobilePay) >= 2)
            {
                _auo_param.RetType = "重打印";
                // RetType is set only for the form's lifetime; an empty Returns means cancelled.
                Km_UnionRetMemoBankForm_new kmUnivonRetF = new Km_UnionRetMemoBankForm_new(_auo_param, "原交易流水号_12/");
                kmUnivonRetF.ShowDialog();
                _auo_param.RetType = "";
                if (kmUnivonRetF.Returns == "")
                {
                    _auo_param.msg = "取消重打印交易操作";
                    return -1;
                }
                cmd = "{\"type\": \"19\", \"amount\": \"" + amount + "\",\"addi\":\"" + kmUnivonRetF.OrgSerialNo.Trim() + "\"}";
            }
            else
            {
                _auo_param.msg = "银行卡不支持重打印！";
                // Returns 1 with a message, the same way UnionPay_Reprint does below level 2.
                return 1;
            }
            StringBuilder request = new StringBuilder(cmd);
            StringBuilder response = new StringBuilder(512);
            int result;

            try
            {
                Km_Log.WriteLog("UnionPay", "NXDS.UnionPay_Reprint_Anyone 传入参数:" + request.ToString());
                SetUserDirectory("C:\\oyc");
                result = trans_proc(request, response);
                Directory.SetCurrentDirectory(Km_Log.AppDir);
                Km_Log.WriteLog("UnionPay", "NXDS.UnionPay_Reprint_Anyone 传出参数:" + response.ToString());

                // The reply is parsed before result is checked, as in the other native calls.
                NDSPayReslutInfo nrobj = JsonConvert.DeserializeObject<NDSPayReslutInfo>(response.ToString());
                if (result == 0)
                {
                    if (nrobj.ret_code != "00")
                    {
                        _auo_param.msg = "重打印交易失败！响应码：" + nrobj.ret_code;
                        Km_Log.WriteLog("UnionPay", "重打印交易失败！响应码：" + nrobj.ret_code);
                        return -1;
                    }
                    _auo_param.msg = "重打印成功";
                    Km_Log.WriteLog("UnionPay", "重打印成功！响应码：" + nrobj.ret_code);
                    string Cardfile = "C:\\oyc" + "\\toprint.txt";
                    if (File.Exists(Cardfile))
                    {
                        _auo_param.PrintFile = Cardfile;
                    }
                    return 1;
                }
                else
                {
                    _auo_param.msg = "刷卡交易失败！返回值：" + result.ToString();
                    Km_Log.WriteLog("UnionPay", "刷卡交易失败！返回值：" + result.ToString());
                    return -1;
                }
            }
            catch (Exception ex)
            {
                string err = "UnionPay_Reprint_Anyone 异常：" + ex.Message.ToString();
                Km_Log.WriteLog("UnionPay", err);
                _auo_param.msg = "提示:" + err;
                return -1;
            }
        }
        #endregion

        #region 内部函数

        /// <summary>
        /// 获取商户号、终端签名编码、终端签名秘钥
        /// </summary>
        /// <returns></returns>
        private bool checksetting(out string errmsg)
        {
            // Loads the five settings POSTURL, MCHTID, POSID, BRANCHID and KEY from section
            // UNIONPAY of the ini file, reading only those still empty. If any remains empty, it
            // opens a dialog that gets the labels, the ini key names and the ini path, then
            // rereads all five from the file after the dialog closes. It returns false with the
            // dialog's ReTurn text when any one is still missing.
            errmsg = "";
            if (string.IsNullOrEmpty(this.POSTURL))
            {
                this.POSTURL = Ini.ReadString("UNIONPAY", "POSTURL", "");
            }
            if (string.IsNullOrEmpty(this.MCHTID))
            {
                this.MCHTID = Ini.ReadString("UNIONPAY", "MCHTID", "");
            }
            if (string.IsNullOrEmpty(this.POSID))
            {
                this.POSID = Ini.ReadString("UNIONPAY", "POSID", "");
            }
            if (string.IsNullOrEmpty(this.BRANCHID))
            {
                this.BRANCHID = Ini.ReadString("UNIONPAY", "BRANCHID", "");
            }
            if (string.IsNullOrEmpty(this.KEY))
            {
                this.KEY = Ini.ReadString("UNIONPAY", "KEY", "");
            }       
            // The dialog opens only when at least one value is empty after the lazy reads;
            // otherwise the method returns true without touching the file again.
            if (string.IsNullOrEmpty(POSTURL) || string.IsNullOrEmpty(MCHTID) || string.IsNullOrEmpty(POSID) || string.IsNullOrEmpty(BRANCHID) || string.IsNullOrEmpty(KEY))
            {
                // The two arrays run in parallel: the label at index n belongs to the ini key at
                // index n, so they must keep the same order and length.
                string[] infotxt = new string[]{"请求地址","商户代码","柜台代码","分行代码","密钥"};
                string[] rtnmsgtxt = new string[]{"POSTURL","MCHTID","POSID","BRANCHID","KEY"};
                Km_UnionPayMsgInfo kmUnionPayinfo = new Km_UnionPayMsgInfo(_auo_param, IniFileStr,  infotxt, rtnmsgtxt, "");
                kmUnionPayinfo.ShowDialog();
                this.POSTURL = Ini.ReadString("UNIONPAY", "POSTURL", "");
                this.MCHTID = Ini.ReadString("UNIONPAY", "MCHTID", "");
                this.POSID = Ini.ReadString("UNIONPAY", "POSID", "");
                this.BRANCHID = Ini.ReadString("UNIONPAY", "BRANCHID", "");
                this.KEY = Ini.ReadString("UNIONPAY", "KEY", "");
                // All five are checked again after the dialog. A single missing value is enough to
                // refuse the request.
                if (string.IsNullOrEmpty(this.POSTURL) || string.IsNullOrEmpty(this.MCHTID) || string.IsNullOrEmpty(this.POSID) || string.IsNullOrEmpty(this.BRANCHID) || string.IsNullOrEmpty(this.KEY))
                {
                    errmsg = kmUnionPayinfo.ReTurn;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 获取json数据、签名
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>      
        private void createSign(IDictionary parameter, out string strjson, out string sign)
        {
            // Builds the signed request in two passes over one key list. The first pass joins the
            // non-empty values, each followed by "&", and appends KEY: for values SST003, M1 and
            // P1 the signed text is "SST003&M1&P1&" + KEY, and its MD5 becomes sign. The second
            // pass writes each non-empty pair as "key":"value" and then appends a "SIGN" field.
            // Only the values and their order are signed; the key names are not.
            string str = "";
            strjson = "";
            sign = "";

            // Copying the keys once makes both passes walk them in the same order, so the JSON
            // fields follow the same sequence as the signed text.
            ArrayList akeys = new ArrayList(parameter.Keys);

            foreach (string k in akeys)
            {
                string v = (string)parameter[k];

                // Null and empty values are skipped in both passes. An empty setting or field is
                // therefore missing from the signature and from the JSON alike, rather than sent
                // blank.
                if (null != v && "".CompareTo(v) != 0)
                {
                    str = str + string.Format("{0}", v) + "&";
                }
            }
            str += this.KEY;
            // The log line cuts KEY off the end and shows *** in its place. With a null KEY, the
            // ?? keeps the length subtracted at zero.
            Km_Log.WriteLog("加密前字符串：" + str.Substring(0, str.Length - (this.KEY ?? "").Length) + "***");
            sign = GetMD5(str, "utf-8");
            Km_Log.WriteLog("加密后签名：" + sign);
            str = "{";
            foreach (string k in akeys)
            {
                string v = (string)parameter[k];
                if (null != v && "".CompareTo(v) != 0)
                {
                    str += string.Format("\"{0}\":\"{1}\",", k, v);
                }
            }
            // TrimEnd drops the comma after the last pair, and SIGN is then added with its own
            // leading comma.
            str = str.TrimEnd(',');
            str += string.Format(",\"SIGN\":\"{0}\"", sign);
            str += "}";
            strjson = str;           
        }
        /// <summary>
        /// 获取md5加密
        /// </summary>
        /// <param name="encypStr"></param>
        /// <param name="charset"></param>
        /// <returns></returns>
        public static string GetMD5(string encypStr, string charset)
        {
            // Hashes the text in the named encoding and returns 32 lowercase hex digits.
            // BitConverter produces pairs like "0A-1B", which lose their dashes and are
            // lowercased. If the encoding name cannot be resolved, GetEncoding throws and the text
            // is hashed as GB2312 instead; for plain ASCII text both encodings give the same
            // bytes.
            MD5CryptoServiceProvider MD5 = new MD5CryptoServiceProvider();
            byte[] retVal;
            try
            {
                retVal = MD5.ComputeHash(Encoding.GetEncoding(charset).GetBytes(encypStr));
            }
            catch (Exception e)
            {
                retVal = MD5.ComputeHash(Encoding.GetEncoding("GB2312").GetBytes(encypStr));
                Console.WriteLine(e);
            }
            return BitConverter.ToString(retVal).Replace("-", "").ToLower();

        }

        /// <summary>
        /// 生成打印文档
        /// </summary>
        /// <param name="path"></param>
        /// <param name="flowno"></param>
        /// <param name="operno"></param>
        /// <param name="datetime"></param>
        /// <param name="money"></param>
        /// <param name="trade_type"></param>
        /// <param name="transaction_id"></param>
        /// <param name="OrderNo"></param>
        /// <param name="bankOrderNo"></param>
        public void WritePrintFile(string path, string flowno, string operno, string datetime, string money, string trade_type, string transaction_id, string OrderNo, string bankOrderNo)
        {                
            // Writes a plain-text receipt. The request-id, merchant-order and bank-order lines
            // appear only when their value is non-empty, and every call in this class passes an
            // empty bankOrderNo. The text is encoded with Encoding.Default, the system code page,
            // and FileMode.Create replaces any earlier receipt at path.
            StringBuilder buff = new StringBuilder();
            buff.Append("           POS签购单           \r\n");
            buff.Append("-------------------------------\r\n");
            buff.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
            buff.Append("日期时间: " + datetime + "\r\n");
            buff.Append("金额: RMB " + money + "\r\n");
            buff.Append("交易类型: " + trade_type + "\r\n");
            if (transaction_id != "")
            {
                buff.Append("请求方订单号：" + transaction_id + "\r\n");
            }
            if (OrderNo != "")
            {
                buff.Append("商户单号：" + OrderNo + "\r\n");
            }
            if (bankOrderNo != "")
            {
                buff.Append("银行订单号：" + bankOrderNo + "\r\n");
            }
            buff.Append("-------------------------------\r\n");
            buff.Append("            仅供参考             \r\n");
            // Encoding.Default is used so the receipt is written in the system code page.
            byte[] buffer = Encoding.Default.GetBytes(buff.ToString());
            FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write);
            fs.Write(buffer, 0, buffer.Length);
            fs.Close();          
        }             
        #endregion

        #region Http Socket请求类
        /// <summary>
        /// A one-shot TCP exchange: the request JSON is sent raw with no HTTP headers, and a single
        /// read is taken as the whole reply.
        /// </summary>
        private class HttpHelper
        {
            private static System.Net.Sockets.Socket ConnectSocket(string server, int port)
            {
                System.Net.Sockets.Socket s = null;
                // server must be an IP literal, since IPAddress.Parse throws FormatException for a
                // host name. SocketSendReceive turns that exception into the text it returns.
                IPEndPoint hostEndPoint = new IPEndPoint(System.Net.IPAddress.Parse(server), port);
                //创建Socket 
                System.Net.Sockets.Socket tempSocket = new System.Net.Sockets.Socket(hostEndPoint.AddressFamily, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
                //连接SOCKET
                tempSocket.Connect(hostEndPoint);
                // Connect throws on failure rather than returning, so s stays null only if
                // Connected reads false after a normal return.
                if (tempSocket.Connected)
                {
                    s = tempSocket;
                }
                else
                {
                    s = null;
                }
                return s;
            }
            public static string SocketSendReceive(string request, string server, int port)
            {
                try
                {
                    // The request is encoded as ASCII, so each non-ASCII character goes out as
                    // '?'. The reply is decoded as UTF-8.
                    byte[] bytesSent = System.Text.Encoding.ASCII.GetBytes(request);
                    // The receive buffer holds up to 655350 bytes for the single read below.
                    byte[] bytesReceived = new byte[655350];
                    System.Net.Sockets.Socket s = ConnectSocket(server, port);
                    if (s == null)
                        return ("Connection failed");
                    //发送SOCKET
                    s.Send(bytesSent, bytesSent.Length, 0);
                    //接收返回SOCKET
                    int bytes = 0;
                    string page = "";

                    // Only the bytes returned by this one Receive call form the reply. A count of
                    // zero, when the peer closes without data, yields the empty string that
                    // callers test for.
                    bytes = s.Receive(bytesReceived, bytesReceived.Length, 0);
                    page += System.Text.Encoding.UTF8.GetString(bytesReceived, 0, bytes); 
                    return (page);
                }
                catch (Exception ex)
                {
                    // An exception is returned as its message text. Callers then see a non-empty
                    // string without "FUNCODE" and report it as the failure reason.
                    return ex.Message;
                }
            }
        }
        #endregion
    }
}

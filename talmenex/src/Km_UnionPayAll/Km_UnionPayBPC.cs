/*
 * Runs scan-code payment operations against a single HTTPS endpoint: sale, refund, recall and two
 * kinds of order query. Each request is a signed JSON body, and its tranType field selects the
 * operation. Every public entry point stores its parameter object in _auo_param, checks the
 * license level and merchant settings, and collects input through a modal dialog. It then builds a
 * dictionary that createSign turns into JSON plus an MD5 signature, and DoPost sends it. Replies
 * are deserialized into BPC_RESULT, where respCode 00 counts as success and 88 or 99 during a sale
 * or refund starts follow-up queries. On success a receipt text file is written, and its path is
 * passed back through PrintFile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using System.Security.Cryptography;
using System.Net;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json;
using System.Threading;

namespace talmenex.Km_UnionPayAll
{
    public class Km_UnionPayBPC:Km_UnionPayClass
    {
        /// <summary>
        /// The segment after the asterisk matches this class's name.
        /// </summary>
        public static string UnionType = "BPC:嘉利BPC银联接口*Km_UnionPayBPC";

        //===============================HTTP
        private string url_pay = "https://192.168.28.88:10443/boc-qrpay/comlink/pay";
        //===============================
        private string _scret = "YOUR_BPC_SECRET";
        /// <summary>
        /// _mid and _scret start non-empty here, so checksetting turns to the ini file or the
        /// settings dialog only if one of them is empty.
        /// </summary>
        private string _mid = "YOUR_MERCHANT_ID";
        //===============================

        public string IniFileStr = Environment.CurrentDirectory + @"\kmjxc.ini";
        /// <summary>
        /// IniFileStr and Ini both point at kmjxc.ini in the current working directory. Ini is read
        /// by checksetting, and IniFileStr is handed to the settings dialog.
        /// </summary>
        Km_IniFile Ini = new Km_IniFile(Environment.CurrentDirectory + @"\kmjxc.ini");

        /// <summary>
        /// Each public entry point assigns this before calling checksetting, because checksetting
        /// passes it to the settings dialog. Results go back to the caller through its msg and
        /// PrintFile members.
        /// </summary>
        private Km_UnionPayParm _auo_param;
        //文件部份
        string path = Km_Log.AppDir + @"\ kmprintfile.txt";

        /// <summary>
        /// Returns 1 on success and -1 on any refusal, cancellation or failure, with the reason
        /// left in _auo_param.msg. Exceptions from DoPost or from JSON parsing are not caught here
        /// and propagate to the caller.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            string errmsg;
            Dictionary<string, string> dic = new Dictionary<string, string>();
            _auo_param = auo_param;
            // MobilePay must parse as an integer of at least 5. A non-numeric value makes
            // int.Parse throw.
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            if (!checksetting(out errmsg))
            {
                _auo_param.msg = errmsg;
                return -1;
            }

            //设定扫描枪焦点用于接受输入
            Km_UnionPaywayInfo frm2 = new Km_UnionPaywayInfo("N");
            frm2.ShowDialog();
            // A trimmed empty result from the scan dialog is treated as cancellation, so nothing
            // is sent.
            string ScanCode = frm2.Returns.Trim();
            if (ScanCode.Equals(""))
            {
                _auo_param.msg = "取消银联消费操作！";
                return -1;
            }
            string strVfTradeNo = "";
            //发送加密拼装相关消费数据
            //统一验证后品牌扫码统一获得订单号
            strVfTradeNo = NewPayOrderNo(1);
            dic.Add("mid", _mid);
            dic.Add("posNo", _auo_param.CashNo);
            // createSign drops empty values, so vfTradeNo is not sent at all for a sale.
            dic.Add("vfTradeNo", "");
            dic.Add("merTradeNo", strVfTradeNo);
            // The amount is in minor units, zero-padded to 12 digits. For example, 12.34 becomes
            // 1234 and then 000000001234.
            dic.Add("txnAmt", Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000"));
            dic.Add("scanCode", ScanCode);
            dic.Add("tranType", "C");


            string str_PostMain;
            string sign;
            // str_PostMain is the JSON body that gets posted, and sign is the MD5 of that body
            // with the secret appended.
            createSign(dic, out str_PostMain, out sign);

            Km_Log.WriteLog(string.Format("消费函数请求Json=====>：{0} 签名:{1} ", str_PostMain, sign), "", null);

            string RepText = DoPost(url_pay, str_PostMain, sign, "application/x-www-form-urlencoded", "application/json");

            Km_Log.WriteLog("消费函数银行返回=====>：" + RepText, "", null);

            // A reply that is not valid JSON makes DeserializeObject throw.
            BPC_RESULT BPC_CMD = Newtonsoft.Json.JsonConvert.DeserializeObject<BPC_RESULT>(RepText);
            // Only respCode 00 counts as success. Every other code goes to the pending check
            // below.
            if (BPC_CMD.respCode == "00")
            {
                _auo_param.msg = "消费成功";
                Km_Log.WriteLog("UnionPay_sale 消费成功！", "", null);
                // The receipt time is the local clock at confirmation. The bank trade number from
                // the reply is printed as the order line.
                WritePrintFile(path, strVfTradeNo, _auo_param.OperNo,
                    DateTime.Now.ToString("yyyyMMddhhmmss"), _auo_param.SaleMoney.ToString(), "消费/ SALE",BPC_CMD.tradeNo);
                if (File.Exists(path))
                {
                    _auo_param.PrintFile = path;
                }
                return 1;
            }
            else
            {
                //查询订单结果
               if(BPC_CMD.respCode=="88" ||BPC_CMD.respCode=="99")
               {
                   for (int i = 0; i < 4; i++)
                   {
                       Thread.Sleep(3000);
                       // The query repeats the same 12-digit amount and the scanned code alongside
                       // the merchant order number.
                       BPC_CMD = this.SearchOrder(strVfTradeNo, Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000"), ScanCode);
                       if (BPC_CMD.respCode == "00")
                       {
                           _auo_param.msg = "消费成功";
                           Km_Log.WriteLog("UnionPay_sale 消费成功！", "", null);
                           WritePrintFile(path, strVfTradeNo, _auo_param.OperNo,
                               DateTime.Now.ToString("yyyyMMddhhmmss"), _auo_param.SaleMoney.ToString(), "消费/ SALE", BPC_CMD.tradeNo);
                           if (File.Exists(path))
                           {
                               _auo_param.PrintFile = path;
                           }
                           return 1;
                       }
                       else
                       {
                           if (BPC_CMD.respCode == "88" || BPC_CMD.respCode == "99")
                           {
                               continue;
                           }
                           else
                           {
                               _auo_param.msg = "消费失败:" + BPC_CMD.respMsg;
                               return -1; 
                           }
                       }
                   }
                   // Reached only when all four queries still returned 88 or 99, so the sale's
                   // outcome is undetermined.
                   _auo_param.msg = "消费失败:交易结果未知，请手动查询交易结果！";
                   return -1;
               }
               else
               {
                   _auo_param.msg = "消费失败:" + BPC_CMD.respMsg;
                   return -1;
               }
              
            }


        }
        /// <summary>
        /// Same return convention as UnionPay_Sale. The first dialog chooses between a refund and a
        /// recall.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            string errmsg;
            Dictionary<string, string> dic = new Dictionary<string, string>();
            _auo_param = auo_param;
            //退货
            Km_UnionRetTypeSelect ret = new Km_UnionRetTypeSelect();
            ret.ShowDialog();
            Km_Log.WriteLog("UnionPay", "交易选择：" + ret.Returns, null);
            // An empty Returns means the choice dialog was cancelled. The exact text 撤消交易 routes
            // to recall, and any other choice continues as a refund.
            if (ret.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }
            if (ret.Returns == "撤消交易")
            {
                // UnionPay_Recall runs its own license and settings checks and reassigns
                // _auo_param, so nothing further here applies.
                return UnionPay_Recall(auo_param);
            }

            // For a refund, the license and settings checks run only after the refund/recall
            // choice.
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            if (!checksetting(out errmsg))
            {
                _auo_param.msg = errmsg;
                return -1;
            }


            Km_UnionRetMemoBankFormhp UserExitFrm = new Km_UnionRetMemoBankFormhp(_auo_param);
            UserExitFrm.ShowDialog();

            _auo_param.RetType = "";
            if (UserExitFrm.Returns == "")
            {
                _auo_param.msg = "取消银联交易退货操作";
                return -1; 
            }
            string retOrderNo= UserExitFrm.OrgSerialNo;
            string retAuthNo = UserExitFrm.OrgAuthId;
            // At least one of the original merchant order number and the original bank trade
            // number is required. Whichever one is empty is left out of the request.
            if (string.IsNullOrEmpty(retOrderNo) && string.IsNullOrEmpty(retAuthNo))
            {
                _auo_param.msg = "退货参数未填写，退货失败！";
                return -1;
            }
      
            //统一验证后品牌扫码统一获得订单号
            string newOrderNo = NewPayOrderNo(1);
            dic.Add("mid", _mid);
            dic.Add("posNo", _auo_param.CashNo);
            dic.Add("vfTradeNo", newOrderNo);
            if (!string.IsNullOrEmpty(retOrderNo))
            {
                dic.Add("merTradeNo", retOrderNo);
            }
            if (!string.IsNullOrEmpty(retAuthNo))
            {
                dic.Add("tradeNo", retAuthNo);
            }
            // Uses the same 12-digit minor-unit encoding as the sale, so the refunded amount comes
            // from SaleMoney.
            dic.Add("txnAmt", Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000"));
            dic.Add("scanCode", "");
            dic.Add("tranType", "R");

            string str_PostMain;
            string sign;
            createSign(dic, out str_PostMain, out sign);

            Km_Log.WriteLog(string.Format("退货函数请求Json=====>：{0} 签名:{1} ", str_PostMain, sign), "", null);

            string RepText = DoPost(url_pay, str_PostMain, sign, "application/x-www-form-urlencoded", "application/json");

            Km_Log.WriteLog("退货函数银行返回=====>：" + RepText, "", null);

            BPC_RESULT BPC_CMD = Newtonsoft.Json.JsonConvert.DeserializeObject<BPC_RESULT>(RepText);

            if (BPC_CMD.respCode == "00")
            {
                _auo_param.msg = "退货成功";
                Km_Log.WriteLog("退货成功！", "", null);
                path = Km_Log.AppDir + @"\ kmprintfile.txt";
                WritePrintFile(path, newOrderNo, _auo_param.OperNo,
                               DateTime.Now.ToString("yyyyMMddhhmmss"), _auo_param.SaleMoney.ToString(), "退货/ RETURN", BPC_CMD.tradeNo);
                if (File.Exists(path))
                {
                    _auo_param.PrintFile = path;
                }
                return 1;
            }
            else
            {
                //查询订单结果
                if (BPC_CMD.respCode == "88" || BPC_CMD.respCode == "99")
                {
                    // Follows the same polling rule as the sale: at most four queries 3 s apart,
                    // keyed by this refund's own number and the original order number.
                    for (int i = 0; i < 4; i++)
                    {
                        Thread.Sleep(3000);
                        BPC_CMD = this.SearchReturnOrder(_auo_param.CashNo,newOrderNo, retOrderNo, Convert.ToInt32(_auo_param.SaleMoney * 100).ToString("000000000000"));
                        if (BPC_CMD.respCode == "00")
                        {
                            _auo_param.msg = "退货成功";
                            Km_Log.WriteLog("UnionPay_sale 退货成功！", "", null);
                            WritePrintFile(path, newOrderNo, _auo_param.OperNo,
                                DateTime.Now.ToString("yyyyMMddhhmmss"), _auo_param.SaleMoney.ToString(), "退货/ RETURN", BPC_CMD.tradeNo);
                            if (File.Exists(path))
                            {
                                _auo_param.PrintFile = path;
                            }
                            return 1;
                        }
                        else
                        {
                            if (BPC_CMD.respCode == "88" || BPC_CMD.respCode == "99")
                            {
                                continue;
                            }
                            else
                            {
                                _auo_param.msg = "退货失败:" + BPC_CMD.respMsg;
                                return -1;
                            }
                        }
                    }
                    // Reached only when every query still answered 88 or 99.
                    _auo_param.msg = "退货失败:交易结果未知，请手动查询交易结果！";
                    return -1;
                }
                else
                {
                    _auo_param.msg = "退货失败:" + BPC_CMD.respMsg;
                    return -1;
                }

            }

        }
        /// <summary>
        /// Looks up one past sale by the order number entered in the dialog and prints what the
        /// bank reports. SearchOrder receives empty amount and scan code, and createSign omits
        /// them.
        /// </summary>
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            
            _auo_param = auo_param;
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            string errmsg;
            if (!checksetting(out errmsg))
            {
                _auo_param.msg = errmsg;
                return -1;
            }

            // RetType is set before the dialog is built, because the dialog receives _auo_param.
            _auo_param.RetType = "交易查询";

            Km_UnionRetMemoBankForm kmf = new Km_UnionRetMemoBankForm(_auo_param);
            kmf.ShowDialog();
            if (kmf.Returns == "")
            {
                _auo_param.msg = "提示:取消银联交易撤销操作";
                return -1;
            }

            string _payorderno = kmf.OrgSerialNo;

            //查询输出对象
            BPC_RESULT j_out = SearchOrder(_payorderno,"","");
            if (j_out.respCode == "00")
            {
                _auo_param.msg = "查询交易成功";
                Km_Log.WriteLog("查询交易成功！", "", null);
                // This local path hides the field but names the same receipt file.
                string path = Km_Log.AppDir + @"\ kmprintfile.txt";
                WritePrintFile(path, _payorderno, "", j_out.txnTime,
                               decimal.Round((decimal.Parse(j_out.txnAmt) / 100), 2).ToString(), "查询交易/ SREACH", j_out.tradeNo);
                if (File.Exists(path))
                {
                    _auo_param.PrintFile = path;
                }
                return 1;
            }
            else
            {
                _auo_param.msg = "查询交易失败：[" + j_out.respCode  + "],描述" + j_out.respMsg;
                return -1;
            }
        }
        /// <summary>
        /// Voids a sale by its merchant order number alone. The amount is sent empty and so is
        /// omitted. Unlike sale and refund, there is no polling: any code other than 00, including
        /// 88 or 99, is reported as a failure.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            string errmsg;
            Dictionary<string, string> dic = new Dictionary<string, string>();
            _auo_param = auo_param;
            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            if (!checksetting(out errmsg))
            {
                _auo_param.msg = errmsg;
                return -1;
            }
            _auo_param.RetType = "交易撤销";

            Km_UnionRetMemoBankForm kmf = new Km_UnionRetMemoBankForm(_auo_param);
            kmf.ShowDialog();
            if (kmf.Returns == "")
            {
                _auo_param.msg = "提示:取消银联交易撤销操作";
                return -1;
            }

            // OrgSerialNo from the dialog is the merchant order number to void, and it is also
            // printed as the receipt serial.
            string _payOrderNo = kmf.OrgSerialNo;
            //发送加密拼装相关撤销数据
            dic.Add("mid", _mid);
            dic.Add("posNo", _auo_param.CashNo);
            dic.Add("vfTradeNo", "");
            dic.Add("merTradeNo", _payOrderNo);
            dic.Add("txnAmt", "");
            dic.Add("scanCode", "");
            dic.Add("tranType", "D");

            string str_PostMain;
            string sign;
            createSign(dic, out str_PostMain, out sign);

            Km_Log.WriteLog(string.Format("银联交易撤销请求Json=====>：{0} 签名:{1} ", str_PostMain, sign), "", null);

            string RepText = DoPost(url_pay, str_PostMain, sign, "application/x-www-form-urlencoded", "application/json");

            Km_Log.WriteLog("银联交易撤销银行返回=====>：" + RepText, "", null);

            BPC_RESULT BPC_CMD = Newtonsoft.Json.JsonConvert.DeserializeObject<BPC_RESULT>(RepText);

            if (BPC_CMD.respCode == "00")
            {
                _auo_param.msg = "交易撤销成功";
                Km_Log.WriteLog("交易撤销成功！", "", null);
                path = Km_Log.AppDir + @"\ kmprintfile.txt";
                WritePrintFile(path, _payOrderNo, _auo_param.OperNo,
                               DateTime.Now.ToString("yyyyMMddhhmmss"), _auo_param.SaleMoney.ToString(), "撤消/ RECALL",BPC_CMD.tradeNo);
                if (File.Exists(path))
                {
                    _auo_param.PrintFile = path;
                }
                return 1;
            }
            else
            {
                _auo_param.msg = "交易撤销失败：[" + BPC_CMD.respCode + "],描述" + BPC_CMD.respMsg;
                return -1;
            }
        }


     


        //==================消费订单查询
        private BPC_RESULT SearchOrder(string merTradeNo,string txnAmt,string ScanCode )
        {
            // Sale query keyed by merTradeNo, with no posNo. Empty txnAmt or ScanCode are left out
            // of the body by createSign. The parsed reply is returned without looking at respCode,
            // so callers decide what 00, 88 and 99 mean.
            var dic = new Dictionary<string, string>();
            dic.Add("mid", _mid);
            dic.Add("merTradeNo", merTradeNo);
            dic.Add("txnAmt", txnAmt);
            dic.Add("scanCode", ScanCode);
            dic.Add("tranType", "G");

            string str_PostMain;
            string sign;
            createSign(dic, out str_PostMain, out sign);

            Km_Log.WriteLog(string.Format("消费订单查询函数请求Json=====>：{0} 签名:{1} ", str_PostMain, sign), "", null);

            string RepText = DoPost(url_pay, str_PostMain, sign, "application/x-www-form-urlencoded", "application/json");

            Km_Log.WriteLog("消费订单查询函数银行返回=====>：" + RepText, "", null);

            return Newtonsoft.Json.JsonConvert.DeserializeObject<BPC_RESULT>(RepText);


        }

          //==================退货订单查询
        private BPC_RESULT SearchReturnOrder(string posNo, string vfTradeNo, string merTradeNo,string txnAmt)
        {
            // Refund query identified by the refund's own vfTradeNo together with the original
            // merTradeNo, the till number and the amount. scanCode is always empty, so it is never
            // sent.
            var dic = new Dictionary<string, string>();
            dic.Add("mid", _mid);
            dic.Add("posNo", posNo);
            dic.Add("vfTradeNo", vfTradeNo);
            dic.Add("merTradeNo",merTradeNo);
            dic.Add("txnAmt", txnAmt);
            dic.Add("scanCode", "");
            dic.Add("tranType", "J");

            string str_PostMain;
            string sign;
            createSign(dic, out str_PostMain, out sign);

            Km_Log.WriteLog(string.Format("退货订单查询函数请求Json=====>：{0} 签名:{1} ", str_PostMain, sign), "", null);

            string RepText = DoPost(url_pay, str_PostMain, sign, "application/x-www-form-urlencoded", "application/json");

            Km_Log.WriteLog("退货订单查询函数银行返回=====>：" + RepText, "", null);

            return Newtonsoft.Json.JsonConvert.DeserializeObject<BPC_RESULT>(RepText);


        }



        /// <summary>
        /// Fills any empty _mid or _scret from the UNIONPAY section of the ini file. If either is
        /// still empty, it opens the settings dialog. A non-empty ReTurn from that dialog becomes
        /// the error text and false is returned; otherwise both keys are read again and true is
        /// returned.
        /// </summary>
        private bool checksetting(out string errmsg)
        {
            errmsg = "";
            if (string.IsNullOrEmpty(_mid))
            {
                _mid = Ini.ReadString("UNIONPAY", "bpc_mid", "");
            }

            if (string.IsNullOrEmpty(_scret))
            {
                _scret = Ini.ReadString("UNIONPAY", "bpc_scret", "");
            }

            if (string.IsNullOrEmpty(_mid) || string.IsNullOrEmpty(_scret))
            {
                string[] Text = { "商户号", "商户密钥" };
                string[] senkey = { "bpc_mid", "bpc_scret" };
                Km_UnionPayMsgInfo UserUnionFrm = new Km_UnionPayMsgInfo(_auo_param, this.IniFileStr, Text, senkey, "");
                UserUnionFrm.ShowDialog();
                if (UserUnionFrm.ReTurn != "")
                {
                    errmsg = UserUnionFrm.ReTurn;
                    return false;
                }
                else
                {
                    _mid = Ini.ReadString("UNIONPAY", "bpc_mid", "");
                    _scret= Ini.ReadString("UNIONPAY", "bpc_scret", "");
                }

            }
            return true;
        }

        /// <summary>
        /// Serializes the entries into a flat JSON object in the dictionary's enumeration order,
        /// without sorting keys. Each key and value is JSON-escaped, and null or empty values are
        /// skipped. For example, mid=M1, txnAmt empty and tranType=G give
        /// {"mid":"M1","tranType":"G"}.
        /// </summary>
        void createSign(IDictionary parameter,out string strjson, out string sign)
        {
            string p_src = "";
            strjson = ""; sign = "";

            ArrayList akeys = new ArrayList(parameter.Keys);
            p_src = "{";
            foreach (string k in akeys)
            {
                string v = (string)parameter[k];
                if (v != null && "".CompareTo(v) != 0)
                {
                    p_src += string.Format("{0}:{1},", JsonConvert.ToString(k), JsonConvert.ToString(v));
                }
            }
            // Removes the trailing comma. When every value is empty, the result is {}.
            p_src= p_src.TrimEnd(',');
            p_src = p_src + "}";


            strjson = p_src;

            // The secret is appended only to the hashed text. strjson, which is what gets posted,
            // was captured before this line, so the secret itself is not transmitted.
            p_src += ("&" + _scret);
            sign = GetMD5(p_src, "utf-8");
        }


        /// <summary>
        /// Encodes the text with the named charset, falling back to GB2312 if that encoding lookup
        /// throws. Returns the MD5 digest as 32 lowercase hex characters: BitConverter yields pairs
        /// such as 9E-10-, and removing the dashes and lowercasing gives 9e10.
        /// </summary>
        public static string GetMD5(string encypStr, string charset)
        {
            MD5CryptoServiceProvider m5 = new MD5CryptoServiceProvider();

            //创建md5对象
            byte[] inputBye;
            byte[] outputBye;

            try
            {
                inputBye = System.Text.Encoding.GetEncoding(charset).GetBytes(encypStr);
            }
            catch (Exception ex)
            {
                inputBye = System.Text.Encoding.GetEncoding("GB2312").GetBytes(encypStr);
                Console.WriteLine(ex);
            }
            outputBye = m5.ComputeHash(inputBye);

            string str = System.BitConverter.ToString(outputBye);
            str = str.Replace("-", "");
            str = str.ToLower();
            return str;
        }



        /// <summary>
        /// Sends postData as a UTF-8 body with the signature in a sign header, then reads the
        /// entire response body as UTF-8. Any exception is logged and rethrown. Because GetResponse
        /// raises WebException for error HTTP statuses, those also reach the UnionPay_ caller.
        /// </summary>
        private string DoPost(string url, string postData, string _sign, string contentType, string acceptType)
        {
            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);

                req.ContentType = contentType;
                req.Accept = acceptType;


                req.Method = "POST";

                // With keep-alive off, each call uses its own connection.
                req.KeepAlive = false;

                req.Headers.Add("sign", _sign);

                Stream reqStream = req.GetRequestStream();
                byte[] postdatabytes = System.Text.Encoding.UTF8.GetBytes(postData);
                using (Stream stream = req.GetRequestStream())
                {
                    stream.Write(postdatabytes, 0, postdatabytes.Length);
                    stream.Close();
                }

                HttpWebResponse resp; 



                resp = (HttpWebResponse)req.GetResponse();


                Stream stream1 = resp.GetResponseStream();

                StreamReader sr = new StreamReader(stream1, System.Text.Encoding.UTF8);
                return sr.ReadToEnd();
            }
            catch (Exception ex)
            {
                Km_Log.WriteLog("请求异常=====>：" + ex.Message, "", null);
                throw ex;
            }

        }

        /// <summary>
        /// Random.Next excludes its upper bound, so this returns a value from 100 to 998.
        /// </summary>
        private string getrandom()
        {
            Random ran = new Random();
            return ran.Next(100, 999).ToString();
        }
        /// <summary>
        /// Builds a fixed-layout receipt and overwrites any existing file at path, because
        /// FileMode.Create truncates it. The text is encoded with Encoding.Default. The bank order
        /// line is written only when OrderNo is non-empty.
        /// </summary>
        public void WritePrintFile(string path, string flowno, string operno, string datetime, string money, string trade_type,string OrderNo)
        {
            //打印相关数据
            StringBuilder sb = new StringBuilder(); //可变字符串，当前对象的大小可通过 Length 属性进行查询
            sb.Append("           POS签购单           \r\n");
            sb.Append("-------------------------------\r\n");
            sb.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
            sb.Append("日期时间: " + datetime + "\r\n");
            sb.Append("金额: RMB " + money + "\r\n");
            sb.Append("交易类型: " + trade_type + "\r\n");
            if (OrderNo != "")
            {
                sb.Append("银联交易订单号：" + OrderNo + "\r\n");
            }
            sb.Append("-------------------------------\r\n");
            sb.Append("            仅供参考             \r\n");

            byte[] vs = Encoding.Default.GetBytes(sb.ToString());
            FileStream FS = new FileStream(path, FileMode.Create, FileAccess.Write);
            FS.Write(vs, 0, vs.Length);
            FS.Close();
        }
    }
}

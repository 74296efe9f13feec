/*
 * Sends sale, refund, void and order-query requests to a payment service as JSON posts, and writes
 * a text receipt after each success. Each public operation stores the caller's parameter object in
 * _auo_param and checks the MobilePay level. It then reads the gateway settings from the UNIONPAY
 * section of kmjxc.ini, opening a settings dialog if any required value is blank, and collects its
 * input through modal dialogs. Finally it builds a parameter dictionary, and createSign signs it
 * as the last step before posting. Results go back through the object's msg and PrintFile fields,
 * with 1 returned for success and -1 otherwise. A sale also encrypts the amount and auth code with
 * a per-call random key, and keeps polling OrderSearch while the payment is pending.
 */
using Newtonsoft.Json;
using System;
using talmenex.Helper;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Implements the sale, refund, void and sale-query overrides of Km_UnionPayClass against a
    /// single gateway whose settings live in kmjxc.ini.
    /// </summary>
    public class Km_UnionPaynys : Km_UnionPayClass
    {
        /// <summary>
        /// Static identifier string for this payment type; nothing in this class reads it.
        /// </summary>
        public static string UnionType = "NYS:农信银聚合支付5*Km_UnionPaynys";
        /// <summary>
        /// Set at the start of each public operation to the caller's object. Dialogs and result
        /// messages all go through it, so it is the latest call's object that gets written to.
        /// </summary>
        private Km_UnionPayParm _auo_param = null;


        /// <summary>
        /// Full path of the settings file, handed to the settings dialog. Both it and Ini resolve
        /// against the working directory at construction time, so a later directory change does not
        /// move them.
        /// </summary>
        public string IniFileStr = Environment.CurrentDirectory + "\\kmjxc.ini";
        private Km_IniFile Ini = new Km_IniFile(Environment.CurrentDirectory + "\\kmjxc.ini");

        /// <summary>
        /// Overwritten from the ini before every signing or encryption, so these initial values are
        /// never what reaches the gateway.
        /// </summary>
        string PUBLIC_KEY = "YOUR_NYS_PUBLIC_KEY";

        string PRIVATE_KEY = "YOUR_NYS_PRIVATE_KEY";

        /// <summary>
        /// Parallel arrays with matching order: iniLabels holds the labels the settings dialog shows and
        /// iniKeys the UNIONPAY ini keys they map to.
        /// </summary>
        string[] iniLabels = new string[] { "正式环境地址", "公钥", "私钥", "聚合商户号", "所属机构号" };
        string[] iniKeys = new string[] { "url", "PUBLIC_KEY", "PRIVATE_KEY", "mchntId", "orgId" };


        #region 消费
        /// <summary>
        /// Runs a sale: the cashier picks a pay method and scans the customer's code, then an
        /// encrypted, signed request is posted. If the reply is pending or not accepted, the order
        /// is polled in rounds of 20 tries, which the cashier may repeat. Returns 1 with msg and
        /// PrintFile set on success, and -1 otherwise.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            string strLog;
            string PrintFile;
            string FlowNoOld;
            // Holds the latest polling reply; it stays null until the polling loop below runs.
            NYSSearchReslutInfo nys_search = null;
            _auo_param = auo_param;

            // 24-character session key. It is the 3DES key for transAmt and authCode, and it
            // travels to the gateway RSA-encrypted under the public key in the key field.
            string hex_str = CreateRandomKey(24);

            Km_Log.WriteLog("生成24位随机码", "", null);
            string url;
            string mchntId = "";
            string commodityName = "";
            string channelFlag = "";
            string orgId = "";

            string authcode_type = "";
            string authcode = "";
            string quykm = "";
            // int.Parse sits outside the try, so a non-numeric MobilePay throws to the caller
            // instead of returning -1. Levels below 5 stop here before any dialog opens.
            if (int.Parse(_auo_param.MobilePay) >= 5)
            {
                Km_UnionPayway frm = new Km_UnionPayway(_auo_param);
                frm.ShowDialog();
                // quykm holds the label of the chosen pay method and is compared literally below.
                // Any label other than the F2 and F3 ones falls into the last branch.
                quykm = frm.Returns;
            }
            else
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            url = Ini.ReadString("UNIONPAY", "url", "");
            PUBLIC_KEY = Ini.ReadString("UNIONPAY", "PUBLIC_KEY", "");
            PRIVATE_KEY = Ini.ReadString("UNIONPAY", "PRIVATE_KEY", "");
            string salemoney_s;
            Dictionary<String, Object> parameters;
            RequestHelper requestHelper;
            string jsonRes;


            // Order number = CashNo + 14-digit local timestamp + the last six characters of
            // FlowNo, left-padded with zeros. Example: FlowNo "42" becomes "00000042", and
            // Substring(2, 6) gives "000042". FlowNo "1234567" keeps "234567".
            string orgOrderNo = _auo_param.CashNo + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

            // commodityName and channelFlag are not in iniKeys, so the settings dialog never edits
            // them. They fall back to these defaults unless set in the file, and the blank check
            // below does not cover them.
            mchntId = Ini.ReadString("UNIONPAY", "mchntId", "100");
            commodityName = Ini.ReadString("UNIONPAY", "commodityName", "jln20180720");
            channelFlag = Ini.ReadString("UNIONPAY", "channelFlag", "2");
            orgId = Ini.ReadString("UNIONPAY", "orgId", "029207");

            // Only url, both keys, mchntId and orgId are checked here. A non-empty ReTurn from the
            // dialog is treated as an abort message, while an empty ReTurn lets the sale continue.
            if (url == "" || PUBLIC_KEY == "" || PRIVATE_KEY == ""
                || mchntId == "" || orgId == "")
            {
                Km_UnionPayMsgInfo frm = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, iniLabels, iniKeys, "");
                frm.ShowDialog();

                if (frm.ReTurn != "")
                {
                    _auo_param.msg = frm.ReTurn;
                    return -1;
                }
            }
            // The endpoint is the configured base url plus a fixed path; the refund, void and
            // query requests build their endpoints from the same base.
            string url_sale = url + "/nxy-api/v1.0/pay/unifiedEnc";
            Km_Log.WriteLog("地址 ==> " + url_sale, "", null);

            // Each branch sets productId and reads the code from Km_UnionPaywayInfo. An empty
            // return is a cancel and returns -1 before any request is sent. The F2 and F3 branches
            // differ only in the product code, and both open the dialog in "W" mode.
            if (quykm == "微信刷卡支付(F2)")
            {
                authcode_type = "0106";
                Km_UnionPaywayInfo frmway = new Km_UnionPaywayInfo("W");
                frmway.ShowDialog();
                authcode = frmway.Returns;

                if (authcode == "")
                {
                    _auo_param.msg = "取消微信支付宝消费操作！";
                    return -1;
                }

            }
            else if (quykm == "支付宝刷卡支付(F3)")
            {   
                authcode_type = "0110";
                Km_UnionPaywayInfo frmway = new Km_UnionPaywayInfo("W");
                frmway.ShowDialog();
                authcode = frmway.Returns;

                if (authcode == "")
                {
                    _auo_param.msg = "取消微信支付宝消费操作！";
                    return -1;
                }
            }
            else
            {
       
                // Any other choice, including an empty or unexpected quykm, is sent as product
                // 0302 with the dialog in "N" mode.
                authcode_type = "0302";
                Km_UnionPaywayInfo frmway = new Km_UnionPaywayInfo("N");
                frmway.ShowDialog();
                authcode = frmway.Returns;

                if (authcode == "")
                {
                    _auo_param.msg = "取消银联消费操作！";
                    return -1;
                }

            }

            // The amount goes out in hundredths as an integer string: SaleMoney 12.34 gives 1234.
            // If SaleMoney has more than two decimals, Convert.ToInt32 rounds to the nearest
            // integer, with ties going to the even one.
            int money = System.Convert.ToInt32(_auo_param.SaleMoney * 100);
            salemoney_s = money.ToString();
            parameters = new Dictionary<String, Object>();
            parameters.Add("orgOrderNo", orgOrderNo);
            parameters.Add("version", "V1.0");
            parameters.Add("productId", authcode_type);
            parameters.Add("mchntId", mchntId);
            parameters.Add("commodityName", commodityName);
            parameters.Add("channelFlag", channelFlag);
            parameters.Add("orgId", orgId);
            parameters.Add("transAmt", DESHelper.Encrypt3Des(hex_str, salemoney_s));

            // Only the 0302 path sends authCode as entered. The F2 and F3 paths encrypt it with
            // the session key, the same way as transAmt.
            if (authcode_type != "0302")
            {
                parameters.Add("authCode", DESHelper.Encrypt3Des(hex_str, authcode));
            }
            else
            {
                parameters.Add("authCode", authcode);
            }

            // The gateway recovers hex_str from this field to decrypt transAmt and authCode, so it
            // must be built from the same hex_str used above.
            parameters.Add("key", RSAHelper.EncryptKey(hex_str, PUBLIC_KEY));

            Km_Log.WriteLog("3随机码RSA加密==>" + parameters["key"], "", null);
            // createSign must run after every field is added. It signs only the keys present at
            // that moment and appends signature with Add, so a field added later would go unsigned
            // and a second call would throw on the duplicate key.
            createSign(PRIVATE_KEY, parameters);
            Km_Log.WriteLog("加签 ==> " + parameters["signature"], "", null);

            requestHelper = new RequestHelper();
            string jsonStr = Json.ToJson(parameters);

            Km_Log.WriteLog("消费 传入json：" + jsonStr, "", null);

            try
            {
                // Any exception from here on is caught below and reported as -1 with its message
                // text. That includes network errors, parse errors, and a null reply object being
                // read.
                jsonRes = requestHelper.SendDataByPost(url_sale, jsonStr, "application/json", "application/json");
                Km_Log.WriteLog("UnionPay_sale银行返回=====>：" + jsonRes, "", null);
                NYSPayReslutInfo outResultMsg = Newtonsoft.Json.JsonConvert.DeserializeObject<NYSPayReslutInfo>(jsonRes);
                if (outResultMsg.respCode == "0000")
                {                   
                    // paySt "2" is the only value treated as paid; the receipt fields come from
                    // this first reply.
                    if (outResultMsg.paySt == "2")
                    {
                        Km_Log.WriteLog("UnionPay_sale 消费成功！", "", null);
                        Km_Log.WriteLog("UnionPay_sale 银行订单号:" + outResultMsg.bankOrderNo, "", null);

                        // Every operation writes the same receipt path, so each success replaces
                        // the previous receipt. PrintFile is handed back only if the file now
                        // exists.
                        PrintFile = Km_Log.AppDir + "\\ kmprintfile.txt";
                        FlowNoOld = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        WritePrintFile(PrintFile, FlowNoOld, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费 / SALE", outResultMsg.orgOrderNo, outResultMsg.orderNo, outResultMsg.bankOrderNo);
                        if (System.IO.File.Exists(PrintFile))
                        {
                            _auo_param.PrintFile = PrintFile;
                        }
                        _auo_param.msg = "消费成功！";

                        return 1;
                    }
                    else if (outResultMsg.paySt != "1")
                    {
                        // paySt 3 and 4 get a named state in the message; any other non-1 value
                        // leaves just the prefix.
                        _auo_param.msg = "交易状态：" + (outResultMsg.paySt == "1" ? "待支付！" : (outResultMsg.paySt == "3" ? "支付失败！" : (outResultMsg.paySt == "4" ? "已关闭！" : "")));
                        Km_Log.WriteLog("UnionPay_sale 交易状态:" + (outResultMsg.paySt == "1" ? "待支付！" : (outResultMsg.paySt == "3" ? "支付失败！" : (outResultMsg.paySt == "4" ? "已关闭！" : ""))), "", null);
                        return -1;
                    }
                }

                // Reached when respCode is not "0000", or when a "0000" reply has paySt 1. A "0000"
                // reply with paySt 3 or 4 returned above without any polling.
                Km_UnionPayInfo frm11;
                // Each round polls up to 20 times at 3-second intervals, about 60 seconds in all.
                // It queries by the orgOrderNo echoed in the first reply and today's date. It
                // keeps waiting on a null result (a failed query) or paySt "1"; any other status
                // ends the sale.
                do
                {
                    for (int i = 0; i < 20; i++)
                    {
                        System.Threading.Thread.Sleep(3000);
                        // The loop counter is passed only to number the log lines of each query.
                        nys_search = OrderSearch(i.ToString(), outResultMsg.orgOrderNo, DateTime.Now.ToString("yyyyMMdd"));
                        if (nys_search != null && nys_search.paySt != "1")
                        {
                            // A paid order found by polling prints with the query reply's order
                            // numbers rather than the first reply's.
                            if (nys_search.paySt == "2")
                            {
                                PrintFile = Km_Log.AppDir + "\\ kmprintfile.txt";
                                FlowNoOld = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                                WritePrintFile(PrintFile, FlowNoOld, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费 / SALE", nys_search.orgOrderNo, nys_search.orderNo, nys_search.bankOrderNo);
                                if (System.IO.File.Exists(PrintFile))
                                {
                                    _auo_param.PrintFile = PrintFile;
                                }
                                _auo_param.msg = "消费成功！";

                                return 1;
                            }
                            else
                            {
                                // The failure text uses the query reply's respCode and respDesc,
                                // not those of the sale reply.
                                Km_Log.WriteLog("订单消费失败：" + nys_search.respCode + "；错误描述：" + nys_search.respDesc, "", null);
                                _auo_param.msg = "提示:订单消费失败：" + nys_search.respCode + "；错误描述：" + nys_search.respDesc;
                                return -1;
                            }
                        }
                    }

                    // After a full round the cashier is asked whether to keep waiting. Only a
                    // Returns of "确定" starts another 20-try round; anything else ends the sale as
                    // failed.
                    frm11 = new Km_UnionPayInfo("");
                    frm11.ShowDialog();
                }
                while (frm11.Returns == "确定");

                // Reports the first sale reply's codes, since polling never reached a final
                // status.
                Km_Log.WriteLog("UnionPay_sale 消费失败：" + outResultMsg.respCode + "；错误描述：" + outResultMsg.respDesc, "", null);
                _auo_param.msg = "提示:消费失败：" + outResultMsg.respCode + "；错误描述：" + outResultMsg.respDesc;
                return -1;
            }
            catch (Exception err)
            {
                strLog = "UnionPay_sale 返回数据：异常:" + err.Message.ToString();
                Km_Log.WriteLog(strLog, "", null);
                _auo_param.msg = "提示:" + strLog;
                return -1;
            }
        }
        #endregion

        #region 退货
        /// <summary>
        /// Refund entry point. A first dialog chooses between refund and void. A void is handed
        /// whole to UnionPay_Recall, which does its own authorization and settings checks, so that
        /// path skips the MobilePay check here.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            string url;

            // This literal is replaced by the configured base url plus the same path before any
            // request is sent.
            string url_Return = "https://nxt.nongxinyin.com/nxy-api/v1.0/pay/cancel";

            Km_UnionRetTypeSelect frm = new Km_UnionRetTypeSelect();
            frm.ShowDialog();
            Km_Log.WriteLog("交易选择：" + frm.Returns, "", null);
            // An empty choice is a cancel. Only the exact text "撤消交易" routes to the void, and any
            // other value proceeds as a refund.
            if (frm.Returns == "")
            {
                _auo_param.msg = "取消交易选择";
                return -1;
            }
            else if (frm.Returns == "撤消交易")
            {
                return UnionPay_Recall(auo_param);
            }

            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            url = Ini.ReadString("UNIONPAY", "url", "");
            PUBLIC_KEY = Ini.ReadString("UNIONPAY", "PUBLIC_KEY", "");
            PRIVATE_KEY = Ini.ReadString("UNIONPAY", "PRIVATE_KEY", "");
            string mchntId = Ini.ReadString("UNIONPAY", "mchntId", "100");
            string orgId = Ini.ReadString("UNIONPAY", "orgId", "029207");
            if (url == "" || PUBLIC_KEY == "" || PRIVATE_KEY == ""
                || mchntId == "" || orgId == "")
            {
                Km_UnionPayMsgInfo frm11 = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, iniLabels, iniKeys, "");
                frm11.ShowDialog();
                if (frm11.ReTurn != "")
                {
                    _auo_param.msg = frm11.ReTurn;
                    return -1;
                }
            }
            url_Return = url + "/nxy-api/v1.0/pay/cancel";
            Km_Log.WriteLog("地址 ==> " + url_Return, "", null);


            // channelFlag is read outside the blank check and falls back to its default if
            // missing.
            string channelFlag = Ini.ReadString("UNIONPAY", "channelFlag", "2");
            // A fresh order number in the sale format (CashNo + timestamp + six-digit FlowNo)
            // identifies this refund request; the original sale is named by bankOrderNo.
            string key_orderNo = _auo_param.CashNo + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            // msgCd is the field that tells this request apart from the void in UnionPay_Recall,
            // which posts the same fields to the same cancel path with 99711.
            string key_msgCd = "99729";
            // Unlike the sale, amount is SaleMoney's own string form: it is not scaled to
            // hundredths and not encrypted, and no session key or key field is sent.
            string key_amount = _auo_param.SaleMoney.ToString();
            string key_bankOrderNo;
            // RetType is set only while the order-number dialog is open and is cleared right
            // after, so it is empty again for later calls.
            _auo_param.RetType = "退货";
            Km_UnionRetMemoBankForm_new frm2 = new Km_UnionRetMemoBankForm_new(_auo_param, "银行订单号_28/");
            frm2.ShowDialog();
            _auo_param.RetType = "";
            if (frm2.Returns == "")
            {
                _auo_param.msg = "取消银联退货交易操作";
                return -1;
            }

            // The bank order number entered in the dialog identifies the sale being refunded.
            key_bankOrderNo = frm2.OrgSerialNo;

            Dictionary<String, Object> parameters = new Dictionary<String, Object>();
            parameters.Add("channelFlag", channelFlag);
            parameters.Add("mchntId", mchntId);
            parameters.Add("orgId", orgId);
            parameters.Add("orderNo", key_orderNo);
            parameters.Add("msgCd", key_msgCd);
            parameters.Add("amount", key_amount);
            parameters.Add("bankOrderNo", key_bankOrderNo);
            createSign(PRIVATE_KEY, parameters);
            Km_Log.WriteLog("加签 ==> " + parameters["signature"], "", null);


            RequestHelper requestHelper = new RequestHelper();
            string jsonStr = Json.ToJson(parameters);
            Km_Log.WriteLog("退货 传入json：" + jsonStr, "", null);

            string jsonRes;
            try
            {
                jsonRes = requestHelper.SendDataByPost(url_Return, jsonStr, "application/json", "application/json");


                Km_Log.WriteLog("UnionPay_return 银行返回=====>：" + jsonRes, "", null);
                NYSReturnReslutInfo outResultMsg = Newtonsoft.Json.JsonConvert.DeserializeObject<NYSReturnReslutInfo>(jsonRes);
                // Only respCode "0000" counts as success; refunds have no paySt check.
                if (outResultMsg.respCode == "0000")
                {
                    Km_Log.WriteLog("UnionPay_return 退货成功！", "", null);
                    string PrintFile = Km_Log.AppDir + "\\ kmprintfile.txt";
                    string FlowNoOld = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    // Empty order fields make WritePrintFile leave those three lines off the
                    // receipt.
                    WritePrintFile(PrintFile, FlowNoOld, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "退货 / RETURN", "", "", "");
                    if (System.IO.File.Exists(PrintFile))
                    {
                        _auo_param.PrintFile = PrintFile;
                    }
                    _auo_param.msg = "退货成功！";

                    return 1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay_return 退货失败：" + outResultMsg.respCode + "；错误描述：" + outResultMsg.respDesc, "", null);
                    _auo_param.msg = "提示:退货失败：" + outResultMsg.respCode + "；错误描述：" + outResultMsg.respDesc;
                    return -1;
                }
            }
            catch (Exception err)
            {
                string strLog = "UnionPay_Return 返回数据：异常:" + err.Message.ToString();
                Km_Log.WriteLog(strLog, "", null);
                _auo_param.msg = "提示:" + strLog;
                return -1;
            }
        }
        #endregion

        #region 撤销
        /// <summary>
        /// Void flow. It uses the same request shape and cancel endpoint as the refund, and differs
        /// in msgCd and in the RetType shown to the dialog. It is also reached from
        /// UnionPay_Return.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {

            _auo_param = auo_param;

            string url;
          
            string url_Recall = "https://nxt.nongxinyin.com/nxy-api/v1.0/pay/cancel";

            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }

            // Settings are read fresh from the ini on every call, overwriting the shared key
            // fields.
            url = Ini.ReadString("UNIONPAY", "url", "");
            url_Recall = url + "/nxy-api/v1.0/pay/cancel";
            Km_Log.WriteLog("地址 ==> " + url_Recall, "", null);

            PUBLIC_KEY = Ini.ReadString("UNIONPAY", "PUBLIC_KEY", "");
            PRIVATE_KEY = Ini.ReadString("UNIONPAY", "PRIVATE_KEY", "");
            string channelFlag = Ini.ReadString("UNIONPAY", "channelFlag", "2");
            string mchntId = Ini.ReadString("UNIONPAY", "mchntId", "100");
            string key_orderNo = _auo_param.CashNo + DateTime.Now.ToString("yyyyMMddHHmmss") + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
            string orgId = Ini.ReadString("UNIONPAY", "orgId", "029207");
            // 99711 is the code sent for a void, against 99729 for a refund.
            string key_msgCd = "99711";
            string key_amount = _auo_param.SaleMoney.ToString();
            string key_bankOrderNo;

            if (url == "" || PUBLIC_KEY == "" || PRIVATE_KEY == ""
                || mchntId == "" || orgId == "")
            {
                Km_UnionPayMsgInfo frm = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, iniLabels, iniKeys, "");
                frm.ShowDialog();
                if (frm.ReTurn != "")
                {
                    _auo_param.msg = frm.ReTurn;
                    return -1;
                }
            }

            // Same dialog and field as the refund, with RetType set to "撤消交易" only while the
            // dialog is open.
            _auo_param.RetType = "撤消交易";
            Km_UnionRetMemoBankForm_new frm2 = new Km_UnionRetMemoBankForm_new(_auo_param, "银行订单号_28/");
            frm2.ShowDialog();
            _auo_param.RetType = "";

            if (frm2.Returns == "")
            {
                _auo_param.msg = "取消银联撤消交易操作";
                return -1;
            }

            key_bankOrderNo = frm2.OrgSerialNo;
           
            Dictionary<String, Object> parameters = new Dictionary<String, Object>();
            parameters.Add("channelFlag", channelFlag);
            parameters.Add("mchntId", mchntId);
            parameters.Add("orgId", orgId);
            parameters.Add("orderNo", key_orderNo);
            parameters.Add("msgCd", key_msgCd);
            parameters.Add("amount", key_amount);
            parameters.Add("bankOrderNo", key_bankOrderNo);
            createSign(PRIVATE_KEY, parameters);
            Km_Log.WriteLog("加签 ==> " + parameters["signature"], "", null);

            RequestHelper requestHelper = new RequestHelper();
            string jsonStr = Json.ToJson(parameters);
            Km_Log.WriteLog("撤消交易 传入json：" + jsonStr, "", null);
            string jsonRes;


            try
            {
                jsonRes = requestHelper.SendDataByPost(url_Recall, jsonStr, "application/json", "application/json");
                Km_Log.WriteLog("UnionPay_Recall 银行返回=====>：" + jsonRes, "", null);
                NYSReturnReslutInfo outResultMsg = Newtonsoft.Json.JsonConvert.DeserializeObject<NYSReturnReslutInfo>(jsonRes);
                // As with the refund, respCode "0000" alone decides success.
                if (outResultMsg.respCode == "0000")
                {
                    Km_Log.WriteLog("UnionPay_Recall 撤消成功！", "", null);
                    string PrintFile = Km_Log.AppDir + "\\ kmprintfile.txt";
                    string FlowNoOld = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    WritePrintFile(PrintFile, FlowNoOld, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "撤销 / RECALL", "", "", "");
                    if (System.IO.File.Exists(PrintFile))
                    {
                        _auo_param.PrintFile = PrintFile;
                    }
                    _auo_param.msg = "撤销成功！";

                    return 1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay_Recall 撤消失败：" + outResultMsg.respCode + "；错误描述：" + outResultMsg.respDesc, "", null);
                    _auo_param.msg = "提示:撤消失败：" + outResultMsg.respCode + "；错误描述：" + outResultMsg.respDesc;
                    return -1;
                }
            }
            catch (Exception err)
            {
                string strLog = "UnionPay_Recall 返回数据：异常:" + err.Message.ToString();
                Km_Log.WriteLog(strLog, "", null);
                _auo_param.msg = "提示:" + strLog;
                return -1;
            }
        }
        #endregion

        #region 查询
        /// <summary>
        /// Manual lookup of a past sale by the gateway's order number and its date, both typed in
        /// by the cashier. On success it writes a query receipt using the amount returned by the
        /// gateway.
        /// </summary>
        public override int UnionPay_Search_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            string url;

            string url_Search = "https://nxt.nongxinyin.com/nxy-api/v1.0/pay/queryOrgOrder";

            if (int.Parse(_auo_param.MobilePay) < 5)
            {
                _auo_param.msg = "独立第三方接口授权请找商务授权站点5！";
                return -1;
            }
            url = Ini.ReadString("UNIONPAY", "url", "");
            url_Search = url + "/nxy-api/v1.0/pay/queryOrgOrder";
            Km_Log.WriteLog("地址 ==> " + url_Search, "", null);

            PUBLIC_KEY = Ini.ReadString("UNIONPAY", "PUBLIC_KEY", "");
            PRIVATE_KEY = Ini.ReadString("UNIONPAY", "PRIVATE_KEY", "");
            string channelFlag = Ini.ReadString("UNIONPAY", "channelFlag", "2");
            string key_orderNo;
            string mchntId = Ini.ReadString("UNIONPAY", "mchntId", "100");
            // mchntId and orgId fall back to defaults when absent, so the blank check below
            // catches them only when the file sets them to empty.
            string orgId = Ini.ReadString("UNIONPAY", "orgId", "029207");
            string key_orderDt;

            if (url == "" || PUBLIC_KEY == "" || PRIVATE_KEY == ""
                || mchntId == "" || orgId == "")
            {
                Km_UnionPayMsgInfo frm11 = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, iniLabels, iniKeys, "");
                frm11.ShowDialog();

                if (frm11.ReTurn != "")
                {
                    _auo_param.msg = frm11.ReTurn;
                    return -1;
                }
            }

            _auo_param.RetType = "查流水";
            Km_UnionRetMemoBankForm_new frm = new Km_UnionRetMemoBankForm_new(_auo_param, "聚合订单号_26/交易发生日期_8");
            frm.ShowDialog();
            _auo_param.RetType = "";
            if (frm.Returns == "")
            {
                _auo_param.msg = "取消银联查询交易操作";
                return -1;
            }

            // OrgSerialNo and OrgAuthId from this dialog are sent as orderNo and orderDt.
            key_orderNo = frm.OrgSerialNo;
            key_orderDt = frm.OrgAuthId;

            Dictionary<String, Object> parameters = new Dictionary<String, Object>();
            // This query names the order by orderNo, whereas OrderSearch uses orgOrderNo, the
            // number the sale built from CashNo and FlowNo.
            parameters.Add("orderNo", key_orderNo);
            parameters.Add("mchntId", mchntId);
            parameters.Add("orderDt", key_orderDt);
            parameters.Add("channelFlag", channelFlag);
            parameters.Add("orgId", orgId);
            createSign(PRIVATE_KEY, parameters);
            Km_Log.WriteLog("加签 ==> " + parameters["signature"], "", null);

            RequestHelper requestHelper = new RequestHelper();
            string jsonStr = Json.ToJson(parameters);
            Km_Log.WriteLog("查询交易 传入json：" + jsonStr, "", null);

            string jsonRes;
            try
            {
                jsonRes = requestHelper.SendDataByPost(url_Search, jsonStr, "application/json", "application/json");
                Km_Log.WriteLog("UnionPay_Search_Sale 银行返回=====>：" + jsonRes, "", null);
                NYSSearchReslutInfo outResultMsg = Newtonsoft.Json.JsonConvert.DeserializeObject<NYSSearchReslutInfo>(jsonRes);
                if (outResultMsg.respCode == "0000")
                {
                    string PrintFile = Km_Log.AppDir + "\\ kmprintfile.txt";
                    string FlowNoOld = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                    // transAmt comes back in hundredths, so "1234" prints as 12.34. A non-numeric
                    // transAmt throws and is reported through the catch.
                    WritePrintFile(PrintFile, FlowNoOld, _auo_param.OperNo, DateTime.Now.ToString("yyyyMMddHHmmss"),
                        (Convert.ToDouble(outResultMsg.transAmt) / 100).ToString(), "查询 / SEARCH", outResultMsg.orgOrderNo, outResultMsg.orderNo, outResultMsg.bankOrderNo);
                    if (System.IO.File.Exists(PrintFile))
                    {
                        _auo_param.PrintFile = PrintFile;
                    }

                    Km_Log.WriteLog("UnionPay_Search_Sale 查询成功！", "", null);
                    _auo_param.msg = "查询交易成功！";

                    return 1;
                }
                else
                {
                    Km_Log.WriteLog("UnionPay_Search_Sale 查询失败：" + outResultMsg.respCode + "；错误描述：" + outResultMsg.respDesc, "", null);
                    _auo_param.msg = "提示:查询失败：" + outResultMsg.respCode + "；错误描述：" + outResultMsg.respDesc;
                    return -1;
                }
            }
            catch (Exception err)
            {
                string strLog = "UnionPay_Search_Sale 返回数据：异常:" + err.Message.ToString();
                Km_Log.WriteLog(strLog, "", null);
                _auo_param.msg = "提示:" + strLog;
                return -1;
            }
        }
        #endregion

        #region 查询2
        /// <summary>
        /// Single status query used by the sale's polling loop; i only labels the log lines. Unlike
        /// the public methods, it shows no dialog and does no blank-settings check. It turns every
        /// exception into a null return, which the caller treats as still pending.
        /// </summary>
        public NYSSearchReslutInfo OrderSearch(string i, string orgOrderNo, string orderDt)
        {

            string url_Search = "https://nxt.nongxinyin.com/nxy-api/v1.0/pay/queryOrgOrder";


            // The literal above is always replaced here by the configured base url plus the query
            // path.
            url_Search = Ini.ReadString("UNIONPAY", "url", "") + "/nxy-api/v1.0/pay/queryOrgOrder";
            Km_Log.WriteLog("地址 ==> " + url_Search, "", null);

            // Reading the keys again here also overwrites the shared fields in the middle of a
            // sale; the values come from the same ini entries.
            PUBLIC_KEY = Ini.ReadString("UNIONPAY", "PUBLIC_KEY", "");
            PRIVATE_KEY = Ini.ReadString("UNIONPAY", "PRIVATE_KEY", "");
            string channelFlag = Ini.ReadString("UNIONPAY", "channelFlag", "2");
            string mchntId = Ini.ReadString("UNIONPAY", "mchntId", "100");
            string orgId = Ini.ReadString("UNIONPAY", "orgId", "029207");

            Dictionary<String, Object> parameters = new Dictionary<String, Object>();
            parameters.Add("orgOrderNo", orgOrderNo);
            parameters.Add("mchntId", mchntId);
            parameters.Add("orderDt", orderDt);
            parameters.Add("channelFlag", channelFlag);
            parameters.Add("orgId", orgId);
          
            createSign(PRIVATE_KEY, parameters);
            Km_Log.WriteLog("加签 ==> " + parameters["signature"], "", null);

            RequestHelper requestHelper = new RequestHelper();
            string jsonStr = Json.ToJson(parameters);
            Km_Log.WriteLog("第" + i + "次订单查询交易 传入json：" + jsonStr, "", null);

            string jsonRes;
            try
            {
                jsonRes = requestHelper.SendDataByPost(url_Search, jsonStr, "application/json", "application/json");


                Km_Log.WriteLog("第" + i + "次订单查询交易返回 =====>：" + jsonRes, "", null);
                // The reply is returned without a respCode check. The caller looks only at paySt,
                // so an error reply whose paySt is null ends polling as a failure.
                return Newtonsoft.Json.JsonConvert.DeserializeObject<NYSSearchReslutInfo>(jsonRes);
            }
            catch (Exception err)
            {
                Km_Log.WriteLog("第" + i + "次订单查询返回数据：异常:" + err.Message.ToString(), "", null);
                return null;
            }
        }
        #endregion

        #region 公共打印方法
        /// <summary>
        /// Writes a fixed-layout text receipt to path, replacing any existing file. Order-number
        /// lines are skipped only when the value equals ""; a null value is not skipped and prints
        /// the label with nothing after it.
        /// </summary>
        public void WritePrintFile(string path, string flowno, string operno, string datetime, string money, string trade_type,string orgOrderNo, string OrderNo,string bankOrderNo)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("           POS签购单           \r\n");
            sb.Append("-------------------------------\r\n");
            sb.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
            sb.Append("日期时间: " + datetime + "\r\n");
            sb.Append("金额: RMB " + money + "\r\n");
            sb.Append("交易类型: " + trade_type + "\r\n");
            if(orgOrderNo!="")
                sb.Append("外部订单号：" + orgOrderNo + "\r\n");
            if (OrderNo != "")
                sb.Append("聚合订单号：" + OrderNo + "\r\n");
            if (bankOrderNo != "")
                sb.Append("银行订单号：" + bankOrderNo + "\r\n");
            sb.Append("-------------------------------\r\n");
            sb.Append("            仅供参考             \r\n");


            // Encoding.Default ties the receipt bytes to the runtime's default encoding, and
            // whatever reads the file must use the same one.
            Byte[] Out = Encoding.Default.GetBytes(sb.ToString());
            FileStream Ir = new FileStream(path, FileMode.Create, FileAccess.Write);
            Ir.Write(Out, 0, Out.Length);
            Ir.Close();
        }
        #endregion

        #region 开放平台-加签
                /// <summary>
                /// 开放平台-加签
                /// </summary>
        private static void createSign(String privatekey, System.Collections.IDictionary parameters)
        {
            // Builds the string to sign. Keys are sorted with ArrayList.Sort, which uses
            // culture-aware string comparison, and each non-empty value is added as k=v, joined
            // with &, with the signature key excluded. For the refund body this gives
            // amount=…&bankOrderNo=…&channelFlag=…&mchntId=…&msgCd=99729&orderNo=…&orgId=….
            StringBuilder sPara = new StringBuilder();
            string sign = string.Empty;
            string variableUnStr = string.Empty;

            System.Collections.ArrayList akeys = new System.Collections.ArrayList(parameters.Keys);
            akeys.Sort();

            foreach (string k in akeys)
            {
                // Values are cast to string, so every entry the callers add must be a string. A
                // null or empty value is left out of the signed text but stays in the dictionary.
                string v = (string)parameters[k];
                if (v != null && "".CompareTo(v) != 0 && "signature".CompareTo(k) != 0)
                {
                    sPara.Append(k + "=" + v + "&");

                }
            }
            // TrimEnd removes the trailing & left by the loop; a dictionary whose values are all
            // empty signs an empty string.
            variableUnStr = sPara.ToString().TrimEnd('&');

            PayUtils.RSAPrivateKeyJava2DotNet(privatekey);
            // Signs with the private key text as read from the ini, and the result is stored under
            // signature, which callers then log and send.
            sign = KM_UnionPayjj.SignHelper.Sign(variableUnStr, privatekey);

            parameters.Add("signature", sign);

        }

        private static string CreateRandomKey(int length)
        {
            // 62 symbols: 26 upper-case letters, 26 lower-case letters and 10 digits.
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            StringBuilder key = new StringBuilder(length);
            byte[] buffer = new byte[1];
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                while (key.Length < length)
                {
                    rng.GetBytes(buffer);
                    // Rejection sampling: 248 is 4 × 62, so bytes 0–247 map evenly onto the
                    // alphabet at four bytes per symbol. Bytes 248–255 are dropped so the first
                    // eight symbols are not favoured. Example: byte 70 gives 70 % 62 = 8, the
                    // letter I.
                    if (buffer[0] < 248)
                    {
                        key.Append(chars[buffer[0] % chars.Length]);
                    }
                }
            }
            return key.ToString();
        }
        #endregion



        #region 开放平台-打印属性
        /// <summary>
        /// 打印验证串
        /// </summary>
        public static string getProperties<T>(T t)
        {
            // Builds the same k=v&… text as createSign, but from an object's public instance
            // properties. Only value-type and String-named properties are collected.
            PropertyInfo[] field = t.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
            System.Collections.Hashtable hash = new System.Collections.Hashtable();
            System.Collections.ArrayList list = new System.Collections.ArrayList();
            StringBuilder sbf = new StringBuilder();
            foreach (PropertyInfo pi in field)
            {
                //获取属性名称
                string proname = pi.Name;
                //获取指定对象的属性值     
                object objValue = pi.GetValue(t, null);
                if (pi.PropertyType.IsValueType || pi.PropertyType.Name.StartsWith("String"))
                {
                    hash.Add(proname, objValue);
                    list.Add(proname);
                }

            }
            // Sorting the collected names gives the same key order createSign uses, so both
            // produce comparable text for the same fields.
            list.Sort();
            foreach (string k in list)
            {
                string v = (string)hash[k];
                if (v != null && "".CompareTo(v) != 0 && "signature".CompareTo(k) != 0)
                {
                    sbf.Append(k + "=" + v + "&");

                }
            }
            return sbf.ToString().TrimEnd('&');
        }
        #endregion


    }
}

/*
 * Runs sale, refund, reversal and sign-in calls against an HTTP payment gateway, reading the
 * endpoint base, merchant number, terminal number, signing key and batch number from kmjxc.ini in
 * the current directory. Each public operation stores its parameter object in _auo_param, checks
 * the authorization level and configuration, fills a string dictionary, signs it with
 * getSignValue, serializes it to JSON and posts it through YsdSendDataByPost. Results reach the
 * caller as an int (1 success, -1 failure, or whatever CheckOrderOverTime returns) plus
 * _auo_param.msg and, on success, _auo_param.PrintFile. When the gateway answers with a pending
 * state, the operation polls SearchOrder or SearchRefundOrder every five seconds. Those helpers
 * depend on _auo_param and PRIVATE_KEY having been set by the operation that calls them. Sign-in
 * saves the batch number the gateway returns, and the signed operations stop with -1 while the
 * batch number they read is empty.
 */
using System;
using talmenex.ElmeNo;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// Implements the overridable gateway operations of Km_UnionPayClass; per-call state lives in
    /// the instance fields _auo_param and PRIVATE_KEY, so running two operations at once on one
    /// instance would mix their state.
    /// </summary>
    public class Km_UnionPayysd : Km_UnionPayClass
    {
        /// <summary>
        /// Parameter object of the operation in progress; every public operation overwrites it
        /// first, and the query helpers read CashNo and FlowNo from it and write msg into it, so
        /// they only work after an operation has set it.
        /// </summary>
        private Km_UnionPayParm _auo_param;
        /// <summary>
        /// Handed to the configuration dialog so that the dialog edits the same file that Ini
        /// reads; both paths resolve against the process's current directory at construction time.
        /// </summary>
        public string IniFileStr = System.Environment.CurrentDirectory + "\\kmjxc.ini";
        private Km_IniFile Ini = new Km_IniFile(System.Environment.CurrentDirectory + "\\kmjxc.ini");
        /// <summary>
        /// Signing key, reloaded from the ini file by each operation before use; SearchOrder and
        /// SearchRefundOrder sign with whatever value the calling operation left here.
        /// </summary>
        public string PRIVATE_KEY = "";

        public Km_UnionPayysd()
        {
            //市场通
            str_name = new string[] { "请求地址", "密钥", "商户号", "终端号" };
            // Parallel to str_name: dialog label i edits ini key i, e.g. index 1 pairs the second
            // label with PRIVATE_KEY, so both arrays must keep the same order and length.
            str_ini = new string[] { "url", "PRIVATE_KEY", "merchantNo", "terminalNo" };
        }

        /// <summary>
        /// Static descriptor string whose part after the '*' matches this class's name.
        /// </summary>
        public static string UnionType = "YSD:云收单API接口*Km_UnionPayysd";

        /// <summary>
        /// Performs a sale: checks authorization and configuration, asks for the payment code,
        /// posts to /cposp/pay/microPay, then resolves the order status either directly, by polling
        /// SearchOrder, or through CheckOrderOverTime.
        /// </summary>
        public override int UnionPay_Sale(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;
            string url, outTradeNo, authCode, merchantNo, terminalNo, batchNo, traceNo;
            string transAmount = "0";

            //判断授权
            if (int.Parse(_auo_param.MobilePay) < 3)
            {
                // Reached when MobilePay parses to less than 3, e.g. "2"; a non-numeric MobilePay
                // makes int.Parse throw here, outside the try block, so that case leaves the
                // method as an exception instead of -1.
                this._auo_param.msg = "该银联接口需要商务特殊授权3！";    //特殊业务授权
                return -1;
            }

            //请求url
            url = Ini.ReadString("UNIONPAY", "url", "https://pay-gateway.example:3443") + "/cposp/pay/microPay";
            // The endpoint is the configured base URL plus the operation path; when the ini has no
            // url key, the default base is used.
            Km_Log.WriteLog("地址 ==> " + url, "", null);

            //加密密钥
            PRIVATE_KEY = Ini.ReadString("UNIONPAY", "PRIVATE_KEY", "");

            //初始化 订单号
            outTradeNo = _auo_param.CashNo
                        + System.DateTime.Now.ToString("yyyyMMddHHmmss")
                        + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

            // The order number just built is CashNo, then the 14-digit local time, then the last
            // six characters of FlowNo left-padded with zeros: FlowNo "42" gives
            // "00000042".Substring(2, 6) = "000042", and "1234567" gives "234567", so longer flow
            // numbers lose their leading digits.
            merchantNo = Ini.ReadString("UNIONPAY", "merchantNo", "YOUR_MERCHANT_NO");//商户代号
            terminalNo = Ini.ReadString("UNIONPAY", "terminalNo", "YOUR_TERMINAL_NO"); //终端号
            batchNo = Ini.ReadString("UNIONPAY", " batchNo", "");//批次号
            // Same six-character padding as the order number's tail, so traceNo always has exactly
            // six characters.
            traceNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);//流水号
            // Scaled by 100 into the gateway's smallest unit, e.g. a sale of 12.34 becomes 1234;
            // the text is later rewritten in the JSON as a number.
            transAmount = (_auo_param.SaleMoney*100).ToString();

            //判断是否进行 设置
            if (merchantNo == "" || terminalNo == "" || PRIVATE_KEY == "")
            {
                // Missing merchant, terminal or key opens the settings dialog over
                // str_name/str_ini; a non-empty ReTurn from it aborts with that text as msg, and
                // an empty one lets the sale continue.
                Km_UnionPayMsgInfo infoFrm = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                infoFrm.ShowDialog();
                if (infoFrm.ReTurn != "")
                {
                    this._auo_param.msg = infoFrm.ReTurn;
                    return -1; //直接返回
                }

            }

            //判断批次号
            if (batchNo == "")
            {
                // An empty batch number means no successful sign-in has been recorded, so the sale
                // stops before any network call.
                this._auo_param.msg = "批次号不能为空，请先做银联签到！";
                return -1;
            }

            //判断是微信还是支付宝支付   payCode
            Km_UnionPaywayInfo payWayFrm = new Km_UnionPaywayInfo("W");
            // The dialog, opened in mode "W", supplies the customer's payment code in Returns; an
            // empty string is treated as a cancel.
            payWayFrm.ShowDialog();
            authCode = payWayFrm.Returns;
            if (authCode == "")
            {
                this._auo_param.msg = "取消微信支付宝消费操作！";    //取消操作
                return -1;
            }



            //初始化数据
            Dictionary<object, object> consume = new Dictionary<object, object>();
            // Every value added here is a string, which getSignValue requires because it casts
            // each value to string.
            consume.Add("merchantNo", merchantNo);
            consume.Add("terminalNo", terminalNo);
            consume.Add("batchNo", batchNo);
            consume.Add("traceNo", traceNo);
            consume.Add("outTradeNo", outTradeNo);
            consume.Add("transAmount", transAmount);//金额为分
            consume.Add("payCode", authCode);
            consume.Add("nonceStr", "D9KWJpE5iHsUZRK1Di8bcx4e");//随机数 
            // Adds a "sign" entry computed over all entries above, so every field must be added
            // before this call; a second call would throw because Dictionary.Add rejects the
            // existing "sign" key.
            getSignValue(PRIVATE_KEY, consume);
            Km_Log.WriteLog("加签 ==> " + consume["sign"], "", null);

            var requestHelper = new RequestHelper();
            // The signature was computed over the amount as text, but the JSON sent carries it as
            // a number with the same digits.
            string postData = Json.ToJson(consume);
            //迅银 返回是字符类型的金额  Json.ToJson 是decimal 接口传入是string 所以
            postData = postData.Replace("\"transAmount\":\"" + transAmount + "\"", "\"transAmount\":" + transAmount);
            Km_Log.WriteLog("消费 传入json：" + postData, "", null);

            try
            {
                //发送数据 返回
                string sendRegReturn = YsdSendDataByPost(url, postData, "application/json;charset=utf-8", "application/json;charset=utf-8");
                // The raw reply is logged before parsing, so a malformed body is still visible in
                // the log when deserialization throws into the catch below.
                Km_Log.WriteLog("UnionPay_sale银行返回=====>：" + sendRegReturn, "", null);
                //格式化
                YSDPayReslutInfo YSDPayReslut = Newtonsoft.Json.JsonConvert.DeserializeObject<YSDPayReslutInfo>(sendRegReturn);
                //判断编号 00成功 
                if (YSDPayReslut.resultCode == "00")
                {

                    //支付成功检查
                    if (YSDPayReslut.orderStatus == "3")
                    {
                        // orderStatus "3" is the only status this method treats as paid without
                        // polling.
                        Km_Log.WriteLog("UnionPay_sale 消费成功！", "", null);
                        Km_Log.WriteLog("UnionPay_sale 云收单订单号:" + YSDPayReslut.cposOrderId + ";信e付订单号:" + YSDPayReslut.itpOrderId, "", null);
                        //打印处理
                        var Km_fileStr = Km_Log.AppDir + "\\" + " kmprintfile.txt";
                        //流水号
                        string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        // Writes the receipt using the local clock and the unscaled SaleMoney; an
                        // empty batchNo, cposOrderId or itpOrderId is left off the receipt.
                        WritePrintFile(Km_fileStr, flowno, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费 / SALE",
                            YSDPayReslut.batchNo, YSDPayReslut.cposOrderId, YSDPayReslut.itpOrderId);
                        // PrintFile is set only when the receipt actually exists on disk, so
                        // callers can treat a non-empty PrintFile as printable.
                        if (File.Exists(Km_fileStr))
                        {
                            this._auo_param.PrintFile = Km_fileStr;
                        }

                        this._auo_param.msg = "消费成功！";
                        return 1; //返回成功
                    }

                    //交易处理中 轮询查询结果
                    else if (YSDPayReslut.orderStatus == "1" || YSDPayReslut.orderStatus == "2")
                    {
                        // Statuses "1" and "2" mean the payment is still pending, so the gateway
                        // ids from this reply are kept for the follow-up queries.
                        Km_Log.WriteLog("UnionPay_sale 查询前云收单订单号:" + YSDPayReslut.cposOrderId + ";检索参考号:" + YSDPayReslut.referNo + ";信e付订单号:" + YSDPayReslut.itpOrderId, "", null);
                        // Runs twelve times (i = 1..12), sleeping 5000 ms before each query, so
                        // the calling thread blocks for at least 60 seconds before the timeout
                        // branch is reached.
                        for (int i = 1; i < 13; i++) //每5秒查询一次 最多12次
                        {
                            //等待5000毫秒
                            System.Threading.Thread.Sleep(5000);//停顿5000毫秒
                            // SearchOrder returns 1 for paid, 0 for still pending or a failed
                            // query, and -1 for a final non-paid status.
                            int sercherReturn = SearchOrder(i.ToString(), YSDPayReslut.cposOrderId, YSDPayReslut.referNo, YSDPayReslut.itpOrderId);
                            if (sercherReturn == 1)
                            {
                                Km_Log.WriteLog("UnionPay_sale 消费成功！", "", null);
                                //打印处理
                                var Km_fileStr = Km_Log.AppDir + "\\" + " kmprintfile.txt";
                                //流水号
                                string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                                WritePrintFile(Km_fileStr, flowno, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "消费 / SALE",
                                    YSDPayReslut.batchNo, YSDPayReslut.cposOrderId, YSDPayReslut.itpOrderId);
                                if (File.Exists(Km_fileStr))
                                {
                                    this._auo_param.PrintFile = Km_fileStr;
                                }

                                this._auo_param.msg = "消费成功！";
                                return 1; //返回成功


                            }
                            //不做任何处理
                            else if (sercherReturn == 0)
                            {

                            }
                            else if (sercherReturn == -1)
                            {
                                // SearchOrder has already written the failure reason into
                                // _auo_param.msg, so nothing is set here.
                                return -1;
                            }


                        }

                        //等到超时会直接弹出人工确认接口
                        this._auo_param.msg = "消费失败！交易订单返回异常";
                        // All twelve queries stayed pending; the outcome is left to
                        // CheckOrderOverTime, whose return value becomes this method's result.
                        Km_Log.WriteLog("UnionPay", "消费失败:交易订单返回异常超时！即将走人工确认处理", null);
                        //获取提示修改信息交易异常，请人工确认交易结果
                        string inf = "银联交易结果获取异常，请人工确认交易结果!\n" + sendRegReturn.ToString() + "\n银联交易凭证号：" + YSDPayReslut.cposOrderId;
                        // The gateway's order id is passed along with the raw first reply so the
                        // operator prompt can name the exact transaction.
                        return CheckOrderOverTime(YSDPayReslut.cposOrderId, "消费/SALE", inf, "");
                    }
                    //交易关闭 超时或者查错 直接返回
                    else
                    {
                        // Maps statuses "4", "5" and "7" to their texts; any other status yields
                        // just the prefix with an empty suffix.
                        this._auo_param.msg = "交易状态：" + (YSDPayReslut.orderStatus == "4" ? "交易失败！" : YSDPayReslut.orderStatus == "5" ? "交易关闭！" : YSDPayReslut.orderStatus == "7" ? "已撤销！" : "");
                        Km_Log.WriteLog("UnionPay_sale 交易状态:交易状态：" + (YSDPayReslut.orderStatus == "4" ? "交易失败！" : YSDPayReslut.orderStatus == "5" ? "交易关闭！" : YSDPayReslut.orderStatus == "7" ? "已撤销！" : ""), "", null);

                        Km_Log.WriteLog("UnionPay", "消费失败:交易订单返回状态异常！即将走人工确认处理", null);
                        //获取提示修改信息交易异常，请人工确认交易结果
                        string inf = "银联交易结果获取异常，请人工确认交易结果!\n" + sendRegReturn.ToString() + "\n银联交易凭证号：" + YSDPayReslut.cposOrderId;
                        // Non-paid, non-pending statuses are also routed to CheckOrderOverTime
                        // instead of being failed outright.
                        return CheckOrderOverTime(YSDPayReslut.cposOrderId, "消费/SALE", inf, "");
                    }
                }
                else//返回错误
                {
                    //msg用于做程序捕获 不用于界面提示
                    this._auo_param.msg = "消费失败：" + YSDPayReslut.resultCode + ";错误描述：" + YSDPayReslut.resultMessage;
                    // A resultCode other than "00" means the request itself was rejected, so the
                    // order state is not examined and -1 is returned.
                    Km_Log.WriteLog("消费失败：" + YSDPayReslut.resultCode + ";错误描述：" + YSDPayReslut.resultMessage, "", null);
                    return -1;
                }
            }
            catch (Exception exp)
            { //msg用于做程序捕获 不用于界面提示
                // Covers network errors, non-success HTTP replies and unparsable JSON, after which
                // the outcome of the sale is unknown.
                string msgstr = "UnionPay_sale 返回数据：异常:" + exp.Message.ToString(); Km_Log.WriteLog(msgstr, "", null);
                this._auo_param.msg = "提示:" + msgstr;
                //获取提示修改信息交易异常，请人工确认交易结果
                string inf = "银联交易结果获取异常，请人工确认交易结果!\n" + msgstr + "\n银联交易凭证号：" + outTradeNo;
                // No gateway id is available on this path, so the locally built outTradeNo
                // identifies the attempt for CheckOrderOverTime.
                return CheckOrderOverTime(outTradeNo, "消费/SALE", inf, "");
            }
        }


        /// <summary>
        /// Performs a refund against an earlier order id entered by the operator, posting to
        /// /cposp/pay/refund and polling SearchRefundOrder while the refund is pending.
        /// </summary>
        public override int UnionPay_Return(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            string url, outTradeNo, authCode, merchantNo, terminalNo, batchNo, traceNo, itpOrderId;
            string refundAmount = "";



            //判断权限
            if (int.Parse(_auo_param.MobilePay) < 3)
            {
                this._auo_param.msg = "该银联接口需要商务特殊授权3！";    //特殊业务授权
                return -1;
            }

            //请求url
            url = Ini.ReadString("UNIONPAY", "url", "https://pay-gateway.example:3443") + "/cposp/pay/refund";
            // Same URL scheme as the sale: configured base plus the refund path.
            Km_Log.WriteLog("地址 ==> " + url, "", null);

            //初始化 订单号
            outTradeNo = _auo_param.CashNo
                        + System.DateTime.Now.ToString("yyyyMMddHHmmss")
                        + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

            merchantNo = Ini.ReadString("UNIONPAY", "merchantNo", "YOUR_MERCHANT_NO");//商户代号
            terminalNo = Ini.ReadString("UNIONPAY", "terminalNo", "YOUR_TERMINAL_NO"); //终端号
            batchNo = Ini.ReadString("UNIONPAY", " batchNo", "");//批次号
            // Six-character zero-padded flow number, e.g. FlowNo "7" gives "000007".
            traceNo = traceNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);//流水号
            // Refund amount in the smallest unit, e.g. 5.00 becomes 500, later sent as a JSON
            // number.
            refundAmount = (_auo_param.SaleMoney*100).ToString(); //单位分
            PRIVATE_KEY = Ini.ReadString("UNIONPAY", "PRIVATE_KEY", "");


            //判断是否进行 设置

            if (merchantNo == "" || terminalNo == "" || PRIVATE_KEY == "")
            {
                // Same configuration dialog as the sale; a non-empty ReTurn aborts the refund.
                Km_UnionPayMsgInfo infoFrm = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                infoFrm.ShowDialog();
                if (infoFrm.ReTurn != "")
                {
                    this._auo_param.msg = infoFrm.ReTurn;
                    return -1; //直接返回
                }

            }

            //判断批次号
            if (batchNo == "")
            {
                this._auo_param.msg = "批次号不能为空，请先做银联签到！";
                return -1;
            }

            //获取原交易订单号
            Km_UnionPaywayInfo payWayFrm = new Km_UnionPaywayInfo("E");
            payWayFrm.ShowDialog();
            // The dialog, opened in mode "E", returns the original order id to refund; an empty
            // value cancels.
            itpOrderId = payWayFrm.Returns;
            if (itpOrderId == "")
            {
                this._auo_param.msg = "取消微信支付宝退货操作！";    //取消操作
                return -1;
            }


            //初始化数据
            Dictionary<string, object> consume = new Dictionary<string, object>();
            consume.Add("merchantNo", merchantNo);
            consume.Add("terminalNo", terminalNo);
            consume.Add("batchNo", batchNo);
            consume.Add("traceNo", traceNo);
            // The freshly built outTradeNo serves as this refund's own number, separate from the
            // original order id below.
            consume.Add("mchtRefundNo", outTradeNo); //退款订单号
            consume.Add("itpOrderId", itpOrderId);//原交易信e付订单号
            consume.Add("refundAmount", refundAmount);//金额为分
            consume.Add("nonceStr", "D9KWJpE5iHsUZRK1Di8bcx4e");//随机数
            // Signs after all eight fields are present; refundAmount is signed as text before the
            // JSON rewrite below.
            getSignValue(PRIVATE_KEY, consume);
            Km_Log.WriteLog("加签 ==> " + consume["sign"], "", null);


            var requestHelper = new RequestHelper();
            string postData = Json.ToJson(consume);//金额字符类型 导致程序无法收数据 需要转类型
            // Same text-to-number rewrite as the sale, for the refund amount.
            postData = postData.Replace("\"refundAmount\":\"" + refundAmount + "\"", "\"refundAmount\":" + refundAmount);
            Km_Log.WriteLog("退货 传入json：" + postData, "", null);

            try
            {
                //发送数据 返回
                string sendRegReturn = YsdSendDataByPost(url, postData, "application/json;charset=utf-8", "application/json;charset=utf-8");

                // Raw reply logged before deserialization into the refund result shape.
                Km_Log.WriteLog("UnionPay_Return 银行返回=====>：" + sendRegReturn, "", null);
                //格式化
                YSDRefundReslutInfo YSDRefundReslut = Newtonsoft.Json.JsonConvert.DeserializeObject<YSDRefundReslutInfo>(sendRegReturn);
                //判断编号 00成功 
                if (YSDRefundReslut.resultCode == "00")
                {

                    //退款成功
                    if (YSDRefundReslut.refundStatus == "01")
                    {
                        // refundStatus "01" is the completed state; "00" is handled below as
                        // pending.
                        Km_Log.WriteLog("UnionPay_Return 退货成功！", "", null);
                        //打印处理
                        var Km_fileStr = Km_Log.AppDir + "\\" + " kmprintfile.txt";
                        //流水号
                        string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        // No order id of that kind exists for a refund, so the empty string makes
                        // WritePrintFile omit that receipt line.
                        WritePrintFile(Km_fileStr, flowno, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "退货 / RETURN",
                            YSDRefundReslut.batchNo, "", YSDRefundReslut.itpOrderId);
                        if (File.Exists(Km_fileStr))
                        {
                            this._auo_param.PrintFile = Km_fileStr;
                        }

                        this._auo_param.msg = "退货成功！";
                        return 1; //返回成功

                    }


                    //退款处理中 轮询查询结果
                    else if (YSDRefundReslut.refundStatus == "00")
                    {
                        // Pending refund: the gateway order id from this reply is the only key
                        // SearchRefundOrder needs.
                        Km_Log.WriteLog("UnionPay_Return 查询前 信e付订单号" + YSDRefundReslut.itpOrderId, "", null);

                        // Twelve polls five seconds apart, blocking the calling thread for at
                        // least 60 seconds in total.
                        for (int i = 1; i < 13; i++) //每5秒查询一次 最多12次
                        {
                            //等待5000毫秒
                            System.Threading.Thread.Sleep(5000);//停顿5000毫秒
                            // SearchRefundOrder returns 1 for refunded, 0 for still pending, and
                            // -1 for a failed query or a final non-success status.
                            int sercherReturn = SearchRefundOrder(i.ToString(), YSDRefundReslut.itpOrderId);
                            if (sercherReturn == 1)
                            {
                                Km_Log.WriteLog("UnionPay_Return 退货成功！", "", null);
                                //打印处理
                                var Km_fileStr = Km_Log.AppDir + "\\" + " kmprintfile.txt";
                                //流水号
                                string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                                WritePrintFile(Km_fileStr, flowno, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "退货 / RETURN",
                                    YSDRefundReslut.batchNo, "", YSDRefundReslut.itpOrderId);
                                if (File.Exists(Km_fileStr))
                                {
                                    this._auo_param.PrintFile = Km_fileStr;
                                }

                                this._auo_param.msg = "退货成功！";
                                return 1; //返回成功

                            }
                            //不做任何处理
                            else if (sercherReturn == 0)
                            {

                            }
                            else if (sercherReturn == -1)
                            {
                                // SearchRefundOrder has already written the reason into
                                // _auo_param.msg.
                                return -1;
                            }


                        }
                        //等到超时会直接弹出人工确认接口
                        this._auo_param.msg = "退货失败！交易订单返回异常";
                        Km_Log.WriteLog("UnionPay", "退货失败:交易订单返回异常超时！即将走人工确认处理", null);
                        //获取提示修改信息交易异常，请人工确认交易结果
                        string inf = "银联交易结果获取异常，请人工确认交易结果!\n" + sendRegReturn.ToString() + "\n银联交易凭证号：" + YSDRefundReslut.itpOrderId;
                        // On timeout the refund is handed to CheckOrderOverTime under its gateway
                        // order id.
                        return CheckOrderOverTime(YSDRefundReslut.itpOrderId, "退货/RETURN", inf, "");
                    }

                    //交易关闭 超时或者查错 直接返回
                    else
                    {
                        // Any refundStatus other than "01" or "00" lands here and is also sent to
                        // manual confirmation below.
                        this._auo_param.msg = "交易状态：" + YSDRefundReslut.refundStatus + ";退款失败";
                        Km_Log.WriteLog("UnionPay_Return交易状态：" + YSDRefundReslut.refundStatus + "; 退款失败,即将走人工确认处理", "", null);

                        //获取提示修改信息交易异常，请人工确认交易结果
                        string inf = "银联交易结果获取异常，请人工确认交易结果!\n" + sendRegReturn.ToString() + "\n银联交易凭证号：" + YSDRefundReslut.itpOrderId;
                        return CheckOrderOverTime(YSDRefundReslut.itpOrderId, "退货/RETURN", inf, "");
                    }
                }
                else
                {
                    //msg用于做程序捕获 不用于界面提示
                    this._auo_param.msg = "退货失败：" + YSDRefundReslut.resultCode + ";错误描述：" + YSDRefundReslut.resultMessage;
                    // Rejected request: the gateway's code and message go into msg and the method
                    // returns -1.
                    Km_Log.WriteLog("退货失败：" + YSDRefundReslut.resultCode + ";错误描述：" + YSDRefundReslut.resultMessage, "", null);
                    return -1;
                }
            }
            catch (Exception exp)
            { //msg用于做程序捕获 不用于界面提示
                string msgstr = "UnionPay_Return 返回数据：异常:" + exp.Message.ToString(); Km_Log.WriteLog(msgstr, "", null);
                this._auo_param.msg = "提示:" + msgstr;
                // Unlike the sale, an exception here returns -1 directly without the manual
                // confirmation step.
                return -1;
            }
        }

        /// <summary>
        /// Performs a reversal of an earlier order, posting to /cposp/pay/reverse; pending results
        /// are polled with the same refund query as UnionPay_Return.
        /// </summary>
        public override int UnionPay_Recall(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            string url, outTradeNo, authCode, merchantNo, terminalNo, batchNo, traceNo, itpOrderId;
            string refundAmount = "";

            if (int.Parse(_auo_param.MobilePay) < 3)
            {
                this._auo_param.msg = "该银联接口需要商务特殊授权3！";    //特殊业务授权
                return -1;
            }

            //请求url
            url = Ini.ReadString("UNIONPAY", "url", "https://pay-gateway.example:3443") + "/cposp/pay/reverse";
            // Configured base URL plus the reversal path.
            Km_Log.WriteLog("地址 ==> " + url, "", null);

            //初始化 订单号
            outTradeNo = _auo_param.CashNo
                        + System.DateTime.Now.ToString("yyyyMMddHHmmss")
                        + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

            merchantNo = Ini.ReadString("UNIONPAY", "merchantNo", "YOUR_MERCHANT_NO");//商户代号
            terminalNo = Ini.ReadString("UNIONPAY", "terminalNo", "YOUR_TERMINAL_NO"); //终端号
            batchNo = Ini.ReadString("UNIONPAY", " batchNo", "");//批次号
            traceNo = traceNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);//流水号
            refundAmount = _auo_param.SaleMoney.ToString();
            PRIVATE_KEY = Ini.ReadString("UNIONPAY", "PRIVATE_KEY", "");

            //判断是否进行 设置
            if (merchantNo == "" || terminalNo == "" || PRIVATE_KEY == "")
            {
                // Same configuration dialog and abort rule as the other signed operations.
                Km_UnionPayMsgInfo infoFrm = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                infoFrm.ShowDialog();
                if (infoFrm.ReTurn != "")
                {
                    this._auo_param.msg = infoFrm.ReTurn;
                    return -1; //直接返回
                }

            }

            //判断批次号
            if (batchNo == "")
            {
                this._auo_param.msg = "批次号不能为空，请先做银联签到！";
                return -1;
            }

            //获取原交易订单号
            Km_UnionPaywayInfo payWayFrm = new Km_UnionPaywayInfo("E");
            payWayFrm.ShowDialog();
            // The original order id comes from the "E" mode dialog; an empty value cancels the
            // reversal.
            itpOrderId = payWayFrm.Returns;
            if (itpOrderId == "")
            {
                this._auo_param.msg = "取消微信支付宝撤销操作！";    //取消操作
                return -1;
            }


            //初始化数据
            Dictionary<string, object> consume = new Dictionary<string, object>();
            consume.Add("merchantNo", merchantNo);
            consume.Add("terminalNo", terminalNo);
            consume.Add("batchNo", batchNo);
            consume.Add("traceNo", traceNo);
            // The new outTradeNo is sent as this reversal's own order number.
            consume.Add("outOrderNo", outTradeNo); //撤销订单号
            consume.Add("itpOrderId", itpOrderId);//原交易信e付订单号
            consume.Add("nonceStr", "D9KWJpE5iHsUZRK1Di8bcx4e");//随机数
            // The signed body carries no amount field, only the ids, the batch and trace numbers,
            // and nonceStr.
            getSignValue(PRIVATE_KEY, consume);
            Km_Log.WriteLog("加签 ==> " + consume["sign"], "", null);

            var requestHelper = new RequestHelper();
            // No amount is present, so the JSON is posted without the text-to-number rewrite used
            // by sale and refund.
            string postData = Json.ToJson(consume);

            Km_Log.WriteLog("撤销 传入json：" + postData, "", null);

            try
            {
                //发送数据 返回
                string sendRegReturn = YsdSendDataByPost(url, postData, "application/json;charset=utf-8", "application/json;charset=utf-8");
                Km_Log.WriteLog("UnionPay_Recall 银行返回=====>：" + sendRegReturn, "", null);
                //格式化
                YSDReCallReslutInfo YSDReCallReslut = Newtonsoft.Json.JsonConvert.DeserializeObject<YSDReCallReslutInfo>(sendRegReturn);
                //判断编号 00成功 
                if (YSDReCallReslut.resultCode == "00")
                {
                    //撤销成功
                    if (YSDReCallReslut.refundStatus == "01")
                    {
                        // refundStatus "01" in the reversal reply counts as completed.
                        Km_Log.WriteLog("UnionPay_Recall 撤销成功！", "", null);
                        //打印处理
                        var Km_fileStr = Km_Log.AppDir + "\\" + " kmprintfile.txt";
                        //流水号
                        string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                        // The receipt shows the unscaled SaleMoney and both gateway order ids when
                        // the reply provides them.
                        WritePrintFile(Km_fileStr, flowno, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "撤销 / RECall",
                            YSDReCallReslut.batchNo, YSDReCallReslut.cposOrderId, YSDReCallReslut.itpOrderId);
                        if (File.Exists(Km_fileStr))
                        {
                            this._auo_param.PrintFile = Km_fileStr;
                        }

                        this._auo_param.msg = "撤销成功！";
                        return 1; //返回成功

                    }

                    //撤销处理中 轮询查询结果
                    else if (YSDReCallReslut.refundStatus == "00")
                    {
                        // refundStatus "00" means the reversal is still pending.
                        Km_Log.WriteLog("UnionPay_Recall 查询前 信e付订单号" + YSDReCallReslut.itpOrderId, "", null);
                        for (int i = 1; i < 13; i++) //每5秒查询一次 最多12次
                        {
                            //等待5000毫秒
                            System.Threading.Thread.Sleep(5000);//停顿5000毫秒
                            // Pending reversals are checked through the refund query, keyed only
                            // by the gateway order id.
                            int sercherReturn = SearchRefundOrder(i.ToString(), YSDReCallReslut.itpOrderId);
                            if (sercherReturn == 1)
                            {
                                Km_Log.WriteLog("UnionPay_Recall 撤销成功！", "", null);

                                //打印处理
                                var Km_fileStr = Km_Log.AppDir + "\\" + " kmprintfile.txt";
                                //流水号
                                string flowno = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);
                                WritePrintFile(Km_fileStr, flowno, _auo_param.OperNo, System.DateTime.Now.ToString("yyyyMMddHHmmss"), _auo_param.SaleMoney.ToString(), "撤销 / RECall",
                                    YSDReCallReslut.batchNo, YSDReCallReslut.cposOrderId, YSDReCallReslut.itpOrderId);
                                if (File.Exists(Km_fileStr))
                                {
                                    this._auo_param.PrintFile = Km_fileStr;
                                }

                                this._auo_param.msg = "撤销成功！";
                                return 1; //返回成功

                            }
                            //不做任何处理
                            else if (sercherReturn == 0)
                            {

                            }
                            else if (sercherReturn == -1)
                            {
                                // SearchRefundOrder has already set msg with the reason.
                                return -1;
                            }


                        }
                        // After twelve pending queries the reversal simply fails with -1; unlike
                        // sale and refund, it is not routed to CheckOrderOverTime.
                        this._auo_param.msg = "撤销失败！交易订单返回异常";
                        Km_Log.WriteLog("UnionPay", "撤销失败:交易订单返回异常！", null);
                        return -1;

                    }

                    //交易关闭 超时或者查错 直接返回
                    else
                    {
                        // Any other refundStatus is treated as a final failure.
                        this._auo_param.msg = "交易状态：" + YSDReCallReslut.refundStatus + ";退款失败";
                        Km_Log.WriteLog("UnionPay_Recall交易状态：" + YSDReCallReslut.refundStatus + "; 退款失败", "", null);
                        return -1;
                    }
                }
                else//返回错误
                {
                    //msg用于做程序捕获 不用于界面提示
                    this._auo_param.msg = "撤销失败：" + YSDReCallReslut.resultCode + ";错误描述：" + YSDReCallReslut.resultMessage;
                    // Rejected request: the code and message are copied into msg.
                    Km_Log.WriteLog("撤销失败：" + YSDReCallReslut.resultCode + ";错误描述：" + YSDReCallReslut.resultMessage, "", null);
                    return -1;
                }
            }
            catch (Exception exp)
            { //msg用于做程序捕获 不用于界面提示
                string msgstr = "UnionPay_Recall 返回数据：异常:" + exp.Message.ToString(); Km_Log.WriteLog(msgstr, "", null);
                this._auo_param.msg = "提示:" + msgstr;
                // Exceptions during the reversal return -1.
                return -1;
            }
        }


        /// <summary>
        /// Signs in at the gateway via /cposp/pay/signIn and stores the returned batch number in
        /// the ini file, which the other operations require before they run.
        /// </summary>
        public override int UnionPay_Signin(Km_UnionPayParm auo_param)
        {
            _auo_param = auo_param;

            string url, outTradeNo, authCode, merchantNo, terminalNo, batchNo, traceNo, itpOrderId;
            //判断权限
            if (_auo_param.MobilePay != "3")
            {

                // Unlike the other operations, which accept any number of at least 3, sign-in
                // requires MobilePay to be the exact string "3", so "4" is rejected here.
                this._auo_param.msg = "该银联接口需要商务特殊授权3！";    //特殊业务授权
                return -1;
            }

            //url
            url = Ini.ReadString("UNIONPAY", "url", "https://pay-gateway.example:3443") + "/cposp/pay/signIn";
            // Configured base URL plus the sign-in path; the outTradeNo built after this is not
            // part of the request.
            Km_Log.WriteLog("地址 ==> " + url, "", null);

            //初始化 订单号
            outTradeNo = _auo_param.CashNo
                        + System.DateTime.Now.ToString("yyyyMMddHHmmss")
                        + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

            merchantNo = Ini.ReadString("UNIONPAY", "merchantNo", "YOUR_MERCHANT_NO");//商户代号
            // The terminal number defaults to empty here, so a missing terminalNo key always opens
            // the configuration dialog.
            terminalNo = Ini.ReadString("UNIONPAY", "terminalNo", ""); //终端号
            PRIVATE_KEY = Ini.ReadString("UNIONPAY", "PRIVATE_KEY", "");
            //批次号签退后不用填写为空

            //判断是否进行 设置
            if (merchantNo == "" || terminalNo == "" || PRIVATE_KEY == "")
            {
                // A non-empty ReTurn from the dialog aborts the sign-in.
                Km_UnionPayMsgInfo infoFrm = new Km_UnionPayMsgInfo(_auo_param, IniFileStr, str_name, str_ini, "");
                infoFrm.ShowDialog();
                if (infoFrm.ReTurn != "")
                {
                    this._auo_param.msg = infoFrm.ReTurn;
                    return -1; //直接返回
                }

            }



            //初始化数据
            Dictionary<string, object> consume = new Dictionary<string, object>();
            // The sign-in body carries only these two fields and is sent without a signature.
            consume.Add("merchantNo", merchantNo);
            consume.Add("terminalNo", terminalNo);
            var requestHelper = new RequestHelper();
            string postData = Json.ToJson(consume);
            Km_Log.WriteLog("签到 传入json：" + postData, "", null);

            try
            {
                //发送数据 返回
                string sendRegReturn = YsdSendDataByPost(url, postData, "application/json;charset=utf-8", "application/json;charset=utf-8");

                Km_Log.WriteLog("UnionPay_Signin 银行返回=====>：" + sendRegReturn, "", null);
                //格式化
                YSDSignInReslutInfo YSDSignInReslut = Newtonsoft.Json.JsonConvert.DeserializeObject<YSDSignInReslutInfo>(sendRegReturn);
                //判断编号 00成功 
                if (YSDSignInReslut.resultCode == "00")
                {

                    // On a "00" result the returned batch number is written to the UNIONPAY
                    // section under "batchNo" before returning 1.
                    Km_Log.WriteLog("UnionPay_Signin 签到成功！批次号：" + YSDSignInReslut.batchNo, "", null);
                    //保存批次号
                    Ini.IniWriteValue("UNIONPAY", "batchNo", YSDSignInReslut.batchNo);

                    this._auo_param.msg = "签到成功！";
                    return 1; //返回成功

                }
                else
                {
                    //msg用于做程序捕获 不用于界面提示
                    Km_Log.WriteLog("UnionPay", "签到失败：" + YSDSignInReslut.resultCode + ";描述" + YSDSignInReslut.resultMessage, null);
                    // The gateway's code and description are copied into msg.
                    this._auo_param.msg = "签到失败：" + YSDSignInReslut.resultCode + ";描述" + YSDSignInReslut.resultMessage;
                    return -1;
                }
            }
            catch (Exception exp)
            { //msg用于做程序捕获 不用于界面提示
                string msgstr = "UnionPay_Signin 返回数据：异常:" + exp.Message.ToString();
                Km_Log.WriteLog(msgstr, "", null);
                this._auo_param.msg = "提示:" + msgstr;
                // Exceptions, including HTTP and parsing errors, return -1 with the message in
                // msg.
                return -1;
            }
        }




        /// <summary>
        /// Builds a plain-text receipt and writes it to path, replacing any existing file; batchNo,
        /// cposOrderId and itpOrderId each add a line only when they are not the empty string.
        /// </summary>
        public void WritePrintFile(string path, string flowno, string operno, string datetime, string money, string trade_type, string batchNo, string cposOrderId, string itpOrderId)
        {
            StringBuilder sbuilder = new StringBuilder();
            sbuilder.Append("           POS签购单           \r\n");
            sbuilder.Append("-------------------------------\r\n");
            sbuilder.Append("流水号: " + flowno + "  操作员号: " + operno + "\r\n");
            sbuilder.Append("日期时间: " + datetime + "\r\n");
            sbuilder.Append("金额: RMB " + money + "\r\n");
            sbuilder.Append("交易类型: " + trade_type + "\r\n");
            // The callers pass "" for ids that do not apply, e.g. the refund's cposOrderId, so
            // those lines are left out.
            if (batchNo != "")
            {
                sbuilder.Append("批次号：" + batchNo + "\r\n");
            }
            if (cposOrderId != "")
            {
                sbuilder.Append("云收单订单号：" + cposOrderId + "\r\n");
            }
            if (itpOrderId != "")
            {
                sbuilder.Append("信e付订单号：" + itpOrderId + "\r\n");
            }
            sbuilder.Append("-------------------------------\r\n");
            sbuilder.Append("            仅供参考             \r\n");
            // Encoded with the system default code page, so the bytes written depend on the
            // machine's ANSI setting.
            byte[] info = System.Text.Encoding.Default.GetBytes(sbuilder.ToString());//此处一定要用Encoding编码
            // FileMode.Create truncates an existing receipt, so each transaction's receipt
            // replaces the previous one.
            FileStream fsOpen = new FileStream(path, FileMode.Create, FileAccess.Write);
            fsOpen.Write(info, 0, info.Length);
            fsOpen.Close();

        }


        /// <summary>
        /// Queries a sale by its gateway ids. It returns 1 when orderStatus is 3, 0 while it is 1
        /// or 2 or when the query itself fails, and -1 for any other status. On -1 it also sets
        /// _auo_param.msg.
        /// </summary>
        private int SearchOrder(string i, string cposOrderId, string referNo, string itpOrderId)
        {

            // Builds a fresh outTradeNo with the current time on every call and signs with the
            // PRIVATE_KEY field, so it relies on UnionPay_Sale having loaded the key and set
            // _auo_param.
            string outTradeNo, merchantNo, terminalNo, batchNo, traceNo;
            //请求url
            string url = Ini.ReadString("UNIONPAY", "url", "https://pay-gateway.example:3443") + "/cposp/pay/orderQuery";
            // Configured base URL plus the order-query path.
            Km_Log.WriteLog("地址 ==> " + url, "", null);

            //初始化 订单号
            outTradeNo = _auo_param.CashNo
                        + System.DateTime.Now.ToString("yyyyMMddHHmmss")
                        + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

            merchantNo = Ini.ReadString("UNIONPAY", "merchantNo", "YOUR_MERCHANT_NO");//商户代号
            terminalNo = Ini.ReadString("UNIONPAY", "terminalNo", "YOUR_TERMINAL_NO"); //终端号
            batchNo = Ini.ReadString("UNIONPAY", " batchNo", "2");//批次号
            traceNo = traceNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);//流水号
            string money = _auo_param.SaleMoney.ToString();



            //初始化数据
            Dictionary<string, object> consume = new Dictionary<string, object>();
            // Sends all three gateway ids from the sale reply together with this terminal's
            // identifiers.
            consume.Add("merchantNo", merchantNo);
            consume.Add("terminalNo", terminalNo);
            consume.Add("batchNo", batchNo);
            consume.Add("traceNo", traceNo);
            consume.Add("outTradeNo", outTradeNo);
            consume.Add("cposOrderId", cposOrderId);//云收单号
            consume.Add("referNo", referNo);//检索参考号
            consume.Add("itpOrderId", itpOrderId);//信e付订单号
            consume.Add("nonceStr", "D9KWJpE5iHsUZRK1Di8bcx4e");//随机数
            // Adds "sign" to this fresh dictionary; the key comes from the field set by the
            // calling operation.
            getSignValue(PRIVATE_KEY, consume);
            Km_Log.WriteLog("加签 ==> " + consume["sign"], "", null);

            try
            {
                var requestHelper = new RequestHelper();

                string postData = Json.ToJson(consume);

                Km_Log.WriteLog("第" + i + "次查询 传入json：" + postData, "", null);
                //发送数据 返回
                string sendRegReturn = YsdSendDataByPost(url, postData, "application/json;charset=utf-8", "application/json;charset=utf-8");
                // Each query's raw reply is logged, tagged by the attempt number i in the request
                // log above.
                Km_Log.WriteLog("UnionPay_sale银行返回=====>：" + sendRegReturn, "", null);
                YSDSearchReslutInfo YSDSearchReslut = Newtonsoft.Json.JsonConvert.DeserializeObject<YSDSearchReslutInfo>(sendRegReturn);
                if (YSDSearchReslut.resultCode == "00")
                {

                    // Same status meanings as in the sale: "3" paid, "1" or "2" pending.
                    if (YSDSearchReslut.orderStatus == "3")
                    {
                        Km_Log.WriteLog("UnionPay", "第" + i + "次查询消费交易成功", null);
                        return 1;
                    }
                    //交易处理中 继续查询
                    else if (YSDSearchReslut.orderStatus == "1" || YSDSearchReslut.orderStatus == "2")
                    {

                        return 0;
                    }
                    else
                    {
                        //msg用于做程序捕获 不用于界面提示
                        this._auo_param.msg = "消费失败！查询返回信息：" + YSDSearchReslut.resultCode + ";错误代码：" + YSDSearchReslut.resultMessage;
                        // A final non-paid status: msg is set so the caller can return -1 without
                        // touching it.
                        Km_Log.WriteLog("UnionPay", "消费失败！查询返回信息：" + YSDSearchReslut.resultCode + ";错误代码：" + YSDSearchReslut.resultMessage, null);
                        return -1;
                    }
                }
                else
                {
                    //msg用于做程序捕获 不用于界面提示
                    this._auo_param.msg = "消费失败！查询函数返回值：" + YSDSearchReslut.resultCode;
                    Km_Log.WriteLog("UnionPay", "消费失败！查询函数返回值：" + YSDSearchReslut.resultCode, null);
                    // A rejected query returns 0, so the caller keeps polling instead of failing.
                    return 0;
                }

            }
            catch (Exception exp)
            {
                //msg用于做程序捕获 不用于界面提示
                string msgstr = "SearchOrder 返回数据：异常:" + exp.Message.ToString(); Km_Log.WriteLog(msgstr, "", null);
                this._auo_param.msg = "提示:" + msgstr;
                // Exceptions also return 0, so a temporary network failure only uses up one of the
                // twelve attempts.
                return 0;
            }
        }

        /// <summary>
        /// Queries a refund or reversal by its gateway order id via /cposp/pay/refundQuery,
        /// returning 1 when refundStatus is "01", 0 when it is "00", and -1 otherwise, including on
        /// a rejected query or an exception, each -1 also setting _auo_param.msg.
        /// </summary>
        private int SearchRefundOrder(string i, string itpOrderId)
        {



            string outTradeNo, merchantNo, terminalNo, batchNo, traceNo;
            //请求url
            string url = Ini.ReadString("UNIONPAY", "url", "https://pay-gateway.example:3443") + "/cposp/pay/refundQuery";
            // Configured base URL plus the refund-query path.
            Km_Log.WriteLog("地址 ==> " + url, "", null);

            //初始化 订单号
            outTradeNo = _auo_param.CashNo
                        + System.DateTime.Now.ToString("yyyyMMddHHmmss")
                        + ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);

            merchantNo = Ini.ReadString("UNIONPAY", "merchantNo", "YOUR_MERCHANT_NO");//商户代号
            terminalNo = Ini.ReadString("UNIONPAY", "terminalNo", "YOUR_TERMINAL_NO"); //终端号
            batchNo = Ini.ReadString("UNIONPAY", " batchNo", "2");//批次号
            traceNo = traceNo = ("000000" + _auo_param.FlowNo).Substring(("000000" + _auo_param.FlowNo).Length - 6, 6);//流水号
            string money = _auo_param.SaleMoney.ToString();



            //初始化数据
            Dictionary<string, object> consume = new Dictionary<string, object>();
            // Unlike SearchOrder, only the gateway order id identifies the transaction being
            // queried.
            consume.Add("merchantNo", merchantNo);
            consume.Add("terminalNo", terminalNo);
            consume.Add("batchNo", batchNo);
            consume.Add("traceNo", traceNo);
            consume.Add("itpOrderId", itpOrderId);
            consume.Add("nonceStr", "D9KWJpE5iHsUZRK1Di8bcx4e");//随机数
            // Signed with the PRIVATE_KEY left by UnionPay_Return or UnionPay_Recall.
            getSignValue(PRIVATE_KEY, consume);
            Km_Log.WriteLog("加签 ==> " + consume["sign"], "", null);

            try
            {
                var requestHelper = new RequestHelper();
                //json数据
                string postData = Json.ToJson(consume);
                Km_Log.WriteLog("第" + i + "次退货查询 传入json：" + postData, "", null);
                //发送数据 返回
                string sendRegReturn = YsdSendDataByPost(url, postData, "application/json;charset=utf-8", "application/json;charset=utf-8");
                Km_Log.WriteLog("UnionPay_Return 银行返回=====>：" + sendRegReturn, "", null);
                // The reply's refundDetailList is read as a single object holding the status and
                // error description.
                YSDRefundQuerReslutInfo YSDRefundReslut = Newtonsoft.Json.JsonConvert.DeserializeObject<YSDRefundQuerReslutInfo>(sendRegReturn);
                if (YSDRefundReslut.resultCode == "00")
                {

                    // "01" means the refund has completed.
                    if (YSDRefundReslut.refundDetailList.refundStatus == "01")
                    {
                        Km_Log.WriteLog("UnionPay", "第" + i + "次退款查询交易成功", null);
                        return 1;
                    }
                    //退款处理中 继续查询
                    else if (YSDRefundReslut.refundDetailList.refundStatus == "00")
                    {

                        // "00" means still pending, so the caller waits and queries again.
                        return 0;
                    }
                    else
                    {
                        //msg用于做程序捕获 不用于界面提示
                        this._auo_param.msg = "退货失败！查询返回状态：" + YSDRefundReslut.refundDetailList.refundStatus + ";错误代码：" + YSDRefundReslut.refundDetailList.errorDesc;
                        // The error description from the detail object is copied into msg for the
                        // caller.
                        Km_Log.WriteLog("UnionPay", "退货失败！查询返回信息：" + YSDRefundReslut.refundDetailList.refundStatus + ";错误代码：" + YSDRefundReslut.refundDetailList.errorDesc, null);
                        return -1;
                    }
                }
                else
                {
                    //msg用于做程序捕获 不用于界面提示
                    this._auo_param.msg = "退货失败！查询函数返回值：" + YSDRefundReslut.resultCode;
                    Km_Log.WriteLog("UnionPay", "退货失败！查询函数返回值：" + YSDRefundReslut.resultCode, null);
                    // A rejected query stops the polling with -1, unlike SearchOrder, which keeps
                    // going.
                    return -1;
                }

            }
            catch (Exception exp)
            {
                //msg用于做程序捕获 不用于界面提示
                string msgstr = "SearchRefundOrder 返回数据：异常:" + exp.Message.ToString(); Km_Log.WriteLog(msgstr, "", null);
                this._auo_param.msg = "提示:" + msgstr;
                // Exceptions also end the polling with -1.
                return -1;
            }
        }
        //银联

        #region 云收单 接口模块
        /// <summary>
        /// 云收单发送数据并返回 POST数据 成功返回  返回类型 UTF-8
        /// </summary>
        /// <param name="url">url</param>
        /// <param name="postData">数据</param>
        /// <param name="contentType"></param>
        /// <param name="acceptType"></param>
        /// <returns></returns>
        public string YsdSendDataByPost(string url, string postData, string contentType, string acceptType)
        {
            // Sends one UTF-8 POST and returns the whole UTF-8 response body; any exception,
            // including a non-success HTTP status, reaches the caller's catch block.
            try
            {
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                httpWebRequest.ContentType = contentType;
                httpWebRequest.Accept = acceptType;
                httpWebRequest.Method = "POST";
                // KeepAlive false closes the connection after each request, so every poll opens a
                // new connection.
                httpWebRequest.KeepAlive = false;
                Stream requestStream = httpWebRequest.GetRequestStream();
                // The body is encoded as UTF-8, matching the charset declared in contentType.
                byte[] data = Encoding.UTF8.GetBytes(postData);
                requestStream.Write(data, 0, data.Length);
                requestStream.Close();
                // GetResponse throws a WebException for non-success HTTP statuses, so only
                // successful replies are read below.
                WebResponse webResponse = httpWebRequest.GetResponse();
                Stream responseStream = webResponse.GetResponseStream();
                StreamReader streamReader = new StreamReader(responseStream, Encoding.UTF8);
                // The whole body is returned as text for the caller to deserialize.
                return streamReader.ReadToEnd();
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }


        /// <summary>
        /// Signs a request in place: joins the non-empty entries as key=value&amp; in sorted key
        /// order, appends key=privatekey, hashes the text with MD5, and adds the uppercase hex
        /// digest as "sign"; e.g. {b:"2", a:"1", c:""} with key K hashes "a=1&amp;b=2&amp;key=K".
        /// </summary>
        public void getSignValue(string privatekey, IDictionary parameters)
        {
            StringBuilder preStr = new StringBuilder();
            string characterset = string.Empty;
            string signValue = string.Empty;

            ArrayList akeys = new ArrayList(parameters.Keys);
            // Keys are sorted with the default comparer, so the key order in the hashed text does
            // not depend on the order in which callers add the fields.
            akeys.Sort();

            foreach (string k in akeys)
            {
                // The cast requires every value to be a string; a value of another type would
                // throw InvalidCastException.
                string v = (string)parameters[k];
                // Null and empty values and any existing "sign" entry are left out of the hashed
                // text, though empty values are still sent in the body.
                if (v == null || "".CompareTo(v) == 0 || "sign".CompareTo(k) == 0)
                    continue;
                preStr.Append(k + "=" + v + "&");
            }

            // The key is appended last and without a trailing '&'.
            preStr.Append("key=" + privatekey);
            // The log line replaces the key with asterisks so the secret is not written to the
            // log.
            Km_Log.WriteLog("加密前字符串：" + preStr.ToString().Replace("key=" + privatekey, "key=******"), "", null);
            MD5 md5 = MD5.Create();//创建MD5对象
            byte[] data;
            // Hashes the bytes from the system default code page, so non-ASCII values sign
            // differently on machines with different code pages.
            data = System.Text.Encoding.Default.GetBytes(preStr.ToString());//待加密数据
            data = md5.ComputeHash(data);//进行md5散列

            // Each byte becomes two lowercase hex digits, giving 32 characters for the 16-byte MD5
            // digest.
            foreach (byte subdata in data)
                signValue += subdata.ToString("x2");

            // The digest is uppercased before being stored, and Add throws if the dictionary
            // already holds a "sign" entry.
            parameters.Add("sign", signValue.ToUpper());
        }
        #endregion

    }
}

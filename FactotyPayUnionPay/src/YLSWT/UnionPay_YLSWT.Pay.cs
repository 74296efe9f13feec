/*
 * Charges an order through a remote payment gateway from a scanned payment code, using two signed
 * HTTP calls, and returns a record of the charge. GetSetting first loads the host, keys and
 * merchant codes into the class fields. The goods details are posted next, and the reference
 * number from that reply goes into the pay request. The payment is posted last. Each body is
 * signed by GetAuthorization over the exact JSON string that is sent, and any failure inside the
 * try leaves Status "0" with the message in Msg.
 */
using DorraVik;
using JalnoVo;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;

namespace Factoty_PayUnionPay.YLSWT
{
    public partial class UnionPay_YLSWT : PayUnionPayClass
    {

        /// <summary>
        /// AppId, AppKey and Host are static, so each GetSetting call overwrites them for every
        /// instance; GetAuthorization reads AppId and AppKey when signing.
        /// </summary>
        private static string AppId = "";
        private static string AppKey = "";
        private static string Host = "";
        private string BaseMerchantCode = "";
        private string MerchantCode = "";
        private string TerminalCode = "";
        public static string UnionPayType = "银联商务通POS分账支付*UnionPay_YLSWT";

        /// <summary>
        /// Property names are written in camel case, so MerchantCode becomes merchantCode; the
        /// resulting string is both signed and posted unchanged.
        /// </summary>
        JsonSerializerSettings jsonSetting = new JsonSerializerSettings
        { ContractResolver = new CamelCasePropertyNamesContractResolver() };

        public override OtherPayResult Pay(string payAmt, params object[] args)
        {
            OtherPayResult result = new OtherPayResult();
            result.Status = "0";
            // A non-empty string names the first missing setting; it becomes the message, Status
            // stays "0" and no request is sent.
            string bll = GetSetting();
            if (!string.IsNullOrEmpty(bll))
            {
                result.Msg = bll;
                return result;
            }
            // The arguments are read before the try, so a short or null args array throws out of
            // Pay instead of ending up in result.Msg; args[1] is the scanned code sent as PayCode.
            string dbId = args[0].ToString();
            string code = args[1].ToString();
            string posNo = args[3].ToString();
            string tellerNo = args[4].ToString();
            string sredec = "";
            string tranTime = "";
            string rrn = "";
            string responseStr = "";
            try
            {
                Log.WriteLog("UnionPay_YLSWT", "订单开始支付：" + dbId);
                #region 商品信息上送

                GoodsParaModel goodsParaModel = new GoodsParaModel();
                goodsParaModel.MerchantCode = BaseMerchantCode;
                goodsParaModel.TerminalCode = TerminalCode;
                // payAmt must be an integer string: "1250" gives 1250, while "12.50" throws
                // FormatException, which the catch turns into a failed result.
                goodsParaModel.TransactionAmount = Convert.ToInt32(payAmt);
                // Next(100000, 900000) yields a six-digit trace number from 100000 to 899999; the
                // pay step draws its own, and only that one is kept in the record.
                goodsParaModel.SystemTraceNum = new Random().Next(100000, 900000).ToString(); ;
                goodsParaModel.MerchantOrderId = dbId;
                goodsParaModel.SubAccountInfo = new List<PayInfo>() { new PayInfo(MerchantCode, goodsParaModel.TransactionAmount) };
                goodsParaModel.GoodsInfo = dbId;
                string goodsJson = JsonConvert.SerializeObject(goodsParaModel, jsonSetting);
                // The signature covers goodsJson, so the body posted must be this exact string;
                // changing it after signing would make the header not match.
                string ylswt_queryAuthorization = GetAuthorization(goodsJson);

                using (HttpClient httpClient = new HttpClient())
                {
                    string goodsUrl = string.Format("{0}/{1}", Host, "v1/poslink/transaction/sub-account/add-goods-info");
                    httpClient.DefaultRequestHeaders.Add("Authorization", ylswt_queryAuthorization);
                    var content = new StringContent(goodsJson, Encoding.UTF8);
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                    Log.WriteLog("UnionPay_YLSWT", "开始商品信息上传：" + goodsJson);

                    // The call blocks on Result, and EnsureSuccessStatusCode throws on a non-2xx
                    // status, which the catch turns into a failed result.
                    var getGoodsRequest = httpClient.PostAsync(goodsUrl, content).Result;
                    getGoodsRequest.EnsureSuccessStatusCode();
                    if (getGoodsRequest.IsSuccessStatusCode)
                    {
                        responseStr = getGoodsRequest.Content.ReadAsStringAsync().Result;
                        if (string.IsNullOrEmpty(responseStr))
                        {
                            Log.WriteLog("UnionPay_YLSWT", "请求接口失败");
                            throw new Exception("请求接口失败");
                        }
                        dynamic responseObj = JsonConvert.DeserializeObject<dynamic>(responseStr);
                        // Only errCode "00" counts as success; any other code throws with the
                        // reply's errInfo, which becomes result.Msg.
                        if ((string)responseObj.errCode == "00")
                        {
                            Log.WriteLog("UnionPay_YLSWT", "商品信息上传结束");
                            // This reference number ties the goods upload to the payment: it is
                            // sent as RetrievalRefNumOfAddGoodsInfo below and then overwritten by
                            // the pay reply's number.
                            rrn = (string)responseObj.retrievalRefNum;
                        }
                        else
                        {
                            string errInfo = (string)responseObj.errInfo;
                            Log.WriteLog("UnionPay_YLSWT", "商品信息上传接口失败:" + responseStr);
                            throw new Exception(errInfo);
                        }
                    }

                }
                #endregion
                #region 分账支付

                PayParaModel payInfoParaModel = new PayParaModel();
                payInfoParaModel.MerchantCode = BaseMerchantCode;
                payInfoParaModel.TerminalCode = TerminalCode;
                payInfoParaModel.TransactionAmount = Convert.ToInt32(payAmt);
                payInfoParaModel.SystemTraceNum = new Random().Next(100000, 900000).ToString();
                // The full amount is paired with the single MerchantCode entry, the same split as
                // in the goods upload.
                payInfoParaModel.SubAccountInfo = new List<PayInfo>() { new PayInfo(MerchantCode, payInfoParaModel.TransactionAmount) };
                payInfoParaModel.PayMode = "CODE_SCAN";
                payInfoParaModel.PayCode = code;
                payInfoParaModel.MerchantOrderId = dbId;
                payInfoParaModel.RetrievalRefNumOfAddGoodsInfo = rrn;
                string goodsJsonPay = JsonConvert.SerializeObject(payInfoParaModel, jsonSetting);
                string ylswt_PayquoteAuthorization = GetAuthorization(goodsJsonPay);

                using (HttpClient httpClient = new HttpClient())
                {
                    string goodsUrl = string.Format("{0}/{1}", Host, "v1/poslink/transaction/sub-account/pay");
                    httpClient.DefaultRequestHeaders.Add("Authorization", ylswt_PayquoteAuthorization);
                    var content = new StringContent(goodsJsonPay, Encoding.UTF8);
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                    Log.WriteLog("UnionPay_YLSWT", "开始分账支付接口：" + goodsJsonPay);
                    var getGoodsRequest = httpClient.PostAsync(goodsUrl, content).Result;
                    getGoodsRequest.EnsureSuccessStatusCode();
                    if (getGoodsRequest.IsSuccessStatusCode)
                    {
                        responseStr = getGoodsRequest.Content.ReadAsStringAsync().Result;
                        dynamic responseObj = JsonConvert.DeserializeObject<dynamic>(responseStr);

                        if ((string)responseObj.errCode == "00")
                        {
                            Log.WriteLog("UnionPay_YLSWT", "分账支付接口结束");
                            // Refund sends a stored entry's sysTrace, rrn and orgTxnTime as the
                            // original trace number, reference and date, so the pay reply's values
                            // saved here must be kept as received.
                            rrn = (string)responseObj.retrievalRefNum;

                            sredec = (string)responseObj.transactionDate;
                            tranTime = (string)responseObj.transactionTime;
                        }
                        else
                        {
                            string errInfo = (string)responseObj.errInfo;
                            Log.WriteLog("UnionPay_YLSWT", "分账支付接口失败:" + responseStr);
                            throw new Exception(errInfo);
                        }
                    }

                }
                #endregion
                UnionPayModel model = new UnionPayModel();

                model.sheetId = dbId;
                model.tradeNo = dbId;//订单编号
                model.txnAmt = payAmt;//交易金额
                model.merNo = BaseMerchantCode;//商户编号
                model.posNo = posNo;//终端编号
                model.sysTrace = payInfoParaModel.SystemTraceNum;//交易流水
                model.orgTxnTime = sredec;//原交易时间
                model.txnTime = tranTime;
                model.tellerNo = tellerNo;
                model.payType = "C";
                model.scnCode = code;
                model.memo = "UnionPay_YLSWT";//交易备注
                model.rrn = rrn;//检索参考号
                result.Data = model;
                result.Status = "2";
                Log.WriteLog("UnionPay_YLSWT", "订单支付完成：" + dbId);
            }
            catch (Exception ex)
            {
                Log.WriteLog("UnionPay_YLSWT", "银联支付异常:" + ex.Message.ToString(), ex);
                Log.WriteLog("UnionPay_YLSWT", "订单号失败:" + dbId);
                // Status is reset to "0" in case the exception came after it was set to "2".
                result.Status = "0";
                result.Msg = ex.Message;
            }

            return result;
        }
    }
}

/*
 * Refunds all or part of an earlier scanned-code payment. It looks up the stored entry for the
 * original sale and payment method, checks the amount, and posts a signed refund request. That
 * request identifies the original by its trace number, reference number and date. GetSetting runs
 * first, and the reply must carry errCode "00" for Status "2"; otherwise Status stays "0" with a
 * message.
 */
using DorraVik;
using JalnoVo;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace Factoty_PayUnionPay.YLSWT
{
    public partial class UnionPay_YLSWT
    {

        /// <summary>
        /// 银联退款
        /// </summary>
        /// <param name="args">arg0:原销售订单号 arg1:付款方式 arg2:退货金额 arg3:退货单号</param>
        /// <returns></returns>
        public override OtherPayResult Refund(params object[] args)
        {

            OtherPayResult result = new OtherPayResult();
            result.Status = "0";
            string bll = GetSetting();
            if (!string.IsNullOrEmpty(bll))
            {
                result.Msg = bll;
                return result;
            }
            // The arguments are read before the try, so a short array or a non-numeric args[2]
            // throws out of Refund instead of ending up in result.Msg.
            string voucher = args[0].ToString();
            string payCode = args[1].ToString();
            // The amount is scaled by 100 and rounded to the nearest integer, with halves going to
            // even: "12.34" gives 1234, and "12.345" gives 1234.5, then 1234.
            int refundAmt = Convert.ToInt32(Convert.ToDecimal(args[2].ToString()) * 100);
            string tradeNo = args[3].ToString();
            string retTxDate = "";
            string retRrn = "";
            string txTime = "";
            try
            {

                Log.WriteLog("UnionPay_YLSWT", "订单开始退款：" + voucher);
                RetailBLL retailbll = new RetailBLL();
                // With no matching entry the method returns with Status "0" before any request is
                // sent.
                List<UnionPayModel> entrys = retailbll.GetUnionEntry(voucher, payCode).ToList();
                if (entrys.Count == 0)
                {
                    result.Msg = "原单" + voucher + "中没有此付款方式,"
                        + "不能退款..."; return result;
                }
                // Only the first matching entry is used, for both the amount limit and the
                // original identifiers.
                UnionPayModel entry = entrys.First();
                
                int txnamt = Convert.ToInt32(entry.txnAmt);
                // Both amounts are in the same integer units: a stored txnAmt of "1000" rejects a
                // refund of 1234, and the message shows the limit as 1000 / 100 = 10.
                if (refundAmt > txnamt)
                {
                    result.Msg = "退货金额大于原单金额（" + ((double)txnamt / 100).ToString() + "元）";
                    return result;
                }


                ReturnParaModel returnPara = new ReturnParaModel();
                returnPara.MerchantCode = BaseMerchantCode;
                returnPara.TerminalCode = TerminalCode;
                returnPara.SystemTraceNum = new Random().Next(100000, 900000).ToString();
                returnPara.SubAccountInfo = new List<PayInfo>() { new PayInfo(MerchantCode, refundAmt) };
                // MerchantOrderId is the refund's own number; the original payment is identified
                // by the three Original fields from the stored entry.
                returnPara.MerchantOrderId = tradeNo;
                returnPara.TransactionAmount = refundAmt;
                returnPara.OriginalSystemTraceNum = entry.sysTrace;
                returnPara.OriginalRetrievalRefNum = entry.rrn;
                returnPara.OriginalTransactionDate = entry.orgTxnTime;
                string requestJson = JsonConvert.SerializeObject(returnPara, jsonSetting);
                string authorization = GetAuthorization(requestJson);

                using (HttpClient httpClient = new HttpClient())
                {
                    string url = string.Format("{0}/{1}", Host, "v1/poslink/transaction/sub-account/refund");
                    httpClient.DefaultRequestHeaders.Add("Authorization", authorization);
                    var content = new StringContent(requestJson, Encoding.UTF8);
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                    Log.WriteLog("UnionPay_YLSWT", "分账退款接口开始：" + requestJson);
                    var responseQuery = httpClient.PostAsync(url, content).Result;
                    // A non-2xx status throws here; an errCode other than "00" below throws with
                    // errInfo, and either way the text ends up in result.Msg.
                    responseQuery.EnsureSuccessStatusCode();

                    if (responseQuery.IsSuccessStatusCode)
                    {
                        var responseStr = responseQuery.Content.ReadAsStringAsync().Result;
                        dynamic responseObj = JsonConvert.DeserializeObject<dynamic>(responseStr);

                        if ((string)responseObj.errCode == "00")
                        {
                            retTxDate = (string)responseObj.transactionDate;
                            retRrn = (string)responseObj.retrievalRefNum;
                            txTime = (string)responseObj.transactionTime;
                            Log.WriteLog("UnionPay_YLSWT", "分账退款接口结束");
                        }
                        else
                        {
                            string errInfo = (string)responseObj.errInfo;
                            Log.WriteLog("UnionPay_YLSWT", "分账退款接口失败:" + responseStr);
                            throw new Exception(errInfo);

                        }
                    }
                }
                UnionPayModel model = new UnionPayModel();

                model.sheetId = tradeNo;
                model.tradeNo = tradeNo;//订单编号
                model.txnTime = txTime;
                // The record holds the refund's own values: the scaled refundAmt, the new trace
                // number, and the refund reply's date and reference number; voucher links it back
                // to the original sale.
                model.txnAmt = refundAmt.ToString();//交易金额
                model.merNo = BaseMerchantCode;//商户编号
                model.sysTrace = returnPara.SystemTraceNum;//交易流水
                model.orgTxnTime = retTxDate;//原交易时间
                model.payType = "C";
                model.memo = "UnionPay_YLSWT";//交易备注
                model.rrn = retRrn;//检索参考号
                model.voucher = voucher;
                // The refund record built above is assigned to result.Data for the caller.
                result.Data = model;
                result.Status = "2";
                Log.WriteLog("UnionPay_YLSWT", "订单退款完成：" + voucher);
            }
            catch (Exception ex)
            {
                Log.WriteLog("UnionPay_YLSWT", "银联退款异常：" + ex.Message);
                Log.WriteLog("UnionPay_YLSWT", "订单退款异常：" + voucher);
                // Status is not touched here, so it stays "0" unless the exception came after it
                // was set to "2".
                result.Msg = ex.Message;
            }
            return result;
        }
    }
}

/*
 * Asks the payment service whether an order was paid by posting a signed query for the order
 * number and mapping the reply onto an OtherPayResult. GetSetting must return no error before any
 * request is built. The query body is serialized once, and that same string is both signed by
 * GetAuthorization and sent, so the hash matches. Status "1" means both errCode and queryResCode
 * were "00". Any other outcome leaves status "0", with failures carried in Msg through the single
 * catch.
 */
using DorraVik;
using JalnoVo;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace Factoty_PayUnionPay.YLSWT
{
    public partial class UnionPay_YLSWT
    {

        /// <summary>
        /// 查询订单状态
        /// </summary>
        /// <param name="args">arg0:订单编号</param>
        /// <returns></returns>
        public override OtherPayResult GetUnionPayStatus(params object[] args)
        {
            OtherPayResult result = new OtherPayResult();
            // Starting at "0" means every early return and every caught error reports the order as
            // not paid.
            result.Status = "0";
            // A non-empty string from GetSetting is treated as an error message and returned
            // before any request is made.
            string bll = GetSetting();
            if (!string.IsNullOrEmpty(bll))
            {
                result.Msg = bll;
                return result;
            }
            try
            {

                string billNumber = args[0].ToString();
                // args[1] is not used, but it must be present: with fewer than two arguments the
                // index throws, is caught below, and returns status "0".
                string banlance = args[1].ToString();

                #region 分账查询
                QueryParaModel queryParaModel = new QueryParaModel();
                queryParaModel.MerchantCode = BaseMerchantCode;
                queryParaModel.TerminalCode = TerminalCode;
                // Random.Next excludes its upper bound, so the trace number is six digits from
                // 100000 to 899999. It is not stored anywhere.
                queryParaModel.SystemTraceNum = new Random().Next(100000, 900000).ToString();
                queryParaModel.MerchantOrderId = billNumber;
                // This exact string is both signed and sent. Serializing again between the two
                // steps could change the text and break the body hash.
                string queryJson = JsonConvert.SerializeObject(queryParaModel, jsonSetting);
                string ylswt_queryAuthorization = GetAuthorization(queryJson);
                using (HttpClient httpClient = new HttpClient())
                {
                    string url = string.Format("{0}/{1}", Host, "v1/poslink/transaction/sub-account/query");
                    httpClient.DefaultRequestHeaders.Add("Authorization", ylswt_queryAuthorization);
                    var content = new StringContent(queryJson, Encoding.UTF8);
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                    Log.WriteLog("UnionPay_YLSWT", "分账查询接口开始");
                    // .Result blocks this thread until the reply arrives.
                    var responseQuery = httpClient.PostAsync(url, content).Result;
                    // This call does not use EnsureSuccessStatusCode. A non-2xx reply returns
                    // status "0" with the HTTP status code in the message.
                    if (responseQuery.IsSuccessStatusCode)
                    {
                        var responseStr = responseQuery.Content.ReadAsStringAsync().Result;
                        dynamic responseObj = JsonConvert.DeserializeObject<dynamic>(responseStr);

                        if ((string)responseObj.errCode == "00")
                        {
                            // errCode "00" only means the query itself worked. The order counts as
                            // paid only when queryResCode is also "00". Otherwise the status stays
                            // "0" and Msg stays unset.
                            if ((string)responseObj.queryResCode == "00")
                            {
                                result.Status = "1";
                            }
                            Log.WriteLog("UnionPay_YLSWT", "分账查询接口结束");
                        }
                        else
                        {
                            string errInfo = (string)responseObj.errInfo;
                            Log.WriteLog("UnionPay_YLSWT", "分账查询接口失败:" + responseStr);
                            // Throwing here lets the catch below copy errInfo into Msg.
                            throw new Exception(errInfo);
                        }
                    }
                    else
                    {
                        throw new Exception("分账查询接口失败:HTTP " + (int)responseQuery.StatusCode);
                    }
                }
                #endregion


            }
            catch (Exception ex)
            {
                Log.WriteLog("UnionPay_YLSWT", "银联查询异常：" + ex.Message);
                result.Msg = ex.Message;

            }
            return result;
        }

    }
}

/*
 * Fetches a store's electronic receipt settings with one signed GET request and unwraps the
 * ApiResponse envelope, returning Data on success and throwing a mapped exception otherwise.
 */
using System;

namespace CybeLix
{
    /// <summary>
    ///　电子小票Client
    /// </summary>
    public class EleReceiptClient
    {
        /// <summary>
        /// 获取门店小票设置
        /// </summary>
        /// <param name="branchId">门店ID</param>
        /// <returns></returns>
        public EleReceiptBranchSetEntity GetEleReceiptBranchSet(string branchId)
        {
            string apiServer = ClientGlobal.BaseAddress;
            // The signed text is the service sign key followed directly by the same branchId=value
            // pair that goes into the query string, so both must change together if parameters are
            // added.
            string sign = SignHelper.Sign($"{SignHelper.VelmeRioServiceSignKey}branchId={branchId}");
            string url = $"{apiServer}/posapi/EleReceipt/GetEleReceiptBranchSet?branchId={branchId}&sign={sign}";

            string data = HttpUtility.Get(url, 30000);
            ApiResponse<EleReceiptBranchSetEntity> response = null;
            try
            {
                response = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<EleReceiptBranchSetEntity>>(data, new Newtonsoft.Json.JsonSerializerSettings { NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal });
            }
            catch
            {
                // A bare catch replaces any deserialization failure, including a null body, with
                // an exception carrying the full URL and raw data, and drops the inner exception.
                throw new Exception($"Json解析错误:Url:{url},数据集:{data}");
            }

            if (response.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return response.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(response.Code, response.Message);
            }
        }
    }
}

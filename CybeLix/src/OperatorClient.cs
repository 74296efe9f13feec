/*
 * Exposes operator lookups and a password change against the server's operator endpoints. The
 * three lookups sign their name=value text with SignHelper and send it as a GET query, while
 * ChangeOperPwd POSTs the serialized request without a sign value. All four unwrap an ApiResponse:
 * they return Data on the Success code and otherwise throw the exception from ApiClientTool. A
 * reply that fails to parse becomes a plain Exception carrying the URL and the raw body.
 */
using System;
using Newtonsoft.Json;

namespace CybeLix
{
    public class OperatorClient
    {
        /// <summary>
        /// Signs "weixinId=" plus the value and sends the same pair unescaped in the query. Because
        /// null JSON values are skipped, a success reply whose Data is null or absent returns null
        /// to the caller rather than throwing.
        /// </summary>
        public OperatorEntity SearchOperatorByWeixinId(string weixinId)
        {
            var url = ClientGlobal.BaseAddress;
            var sign = SignHelper.Sign(string.Format("{0}weixinId={1}", "", weixinId));
            var get = string.Format("{0}/posapi/Operator/SearchOperatorByWeixinId?weixinId={1}&sign={2}", url, weixinId, sign);
            var back = HttpUtility.Get(get, 30 * 1000);
            ApiResponse<OperatorEntity> result = null;
            try
            {
                var settings = new JsonSerializerSettings();
                settings.NullValueHandling = NullValueHandling.Ignore;
                settings.FloatParseHandling = FloatParseHandling.Decimal;
                result = JsonConvert.DeserializeObject<ApiResponse<OperatorEntity>>(back, settings);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", get, back));
            }

            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return result.Data;
            }
            throw ApiClientTool.ThrowException(result.Code, result.Message);
        }
        /// <summary>
        /// flowId and branchId are signed in the order they appear in the query; for example, 3 and
        /// "01" sign as "flowId=3&amp;branchId=01".
        /// </summary>
        public SyncListResponse<OperatorEntity> GetOperatorEntityList(int flowId, string branchId)
        {
            var url = ClientGlobal.BaseAddress;
            var sign = SignHelper.Sign(string.Format("{0}flowId={1}&branchId={2}", "", flowId, branchId));
            var get = string.Format("{0}/posapi/Operator/GetOperatorEntityList?flowId={1}&branchId={2}&sign={3}", url, flowId, branchId, sign);
            var back = HttpUtility.Get(get, 30 * 1000);
            ApiResponse<SyncListResponse<OperatorEntity>> result = null;
            try
            {
                var settings = new JsonSerializerSettings();
                settings.NullValueHandling = NullValueHandling.Ignore;
                settings.FloatParseHandling = FloatParseHandling.Decimal;
                result = JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<OperatorEntity>>>(back, settings);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", get, back));
            }

            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return result.Data;
            }
            throw ApiClientTool.ThrowException(result.Code, result.Message);
        }
        /// <summary>
        /// On success the Data string is handed back as is; it is not parsed further here.
        /// </summary>
        public string GetSupplierSalesman(string supplierId)
        {
            var url = ClientGlobal.BaseAddress;
            var sign = SignHelper.Sign(string.Format("{0}supplierId={1}", "", supplierId));
            var get = string.Format("{0}/posapi/Operator/GetSupplierSalesman?supplierId={1}&sign={2}", url, supplierId, sign);
            var back = HttpUtility.Get(get, 30 * 1000);
            ApiResponse<string> result = null;
            try
            {
                var settings = new JsonSerializerSettings();
                settings.NullValueHandling = NullValueHandling.Ignore;
                settings.FloatParseHandling = FloatParseHandling.Decimal;
                result = JsonConvert.DeserializeObject<ApiResponse<string>>(back, settings);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", get, back));
            }

            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return result.Data;
            }
            throw ApiClientTool.ThrowException(result.Code, result.Message);
        }
        /// <summary>
        /// The JSON body carries the request exactly as serialized, with no sign value added. On
        /// success the int in Data is returned, or 0 when the reply omits it.
        /// </summary>
        public int ChangeOperPwd(ChangeOperPwdRequest request)
        {
            var url = ClientGlobal.BaseAddress + "/posapi/Operator/ChangeOperPwd";
            string json = JsonConvert.SerializeObject(request);
            string back = HttpUtility.Post(url, json, 30 * 1000);
            ApiResponse<int> result = null;
            try
            {
                // Default serializer settings are used here, unlike in the three GET lookups.
                result = JsonConvert.DeserializeObject<ApiResponse<int>>(back);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, back));
            }

            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return result.Data;
            }
            throw ApiClientTool.ThrowException(result.Code, result.Message);
        }
    }
}

/*
 * Calls the CommonDiscountCode service with two GETs. One fetches a SyncListResponse of code
 * entities for a flowId and branchId; the other asks whether a code is already used for a store,
 * item and item class. Both follow the same sequence: sign AppKey plus the query pairs, put the
 * sign last in the URL, parse the JSON envelope, then return Data or throw. They read only the
 * shared ClientGlobal settings and keep no state of their own.
 */
using VelleVel;
using Newtonsoft.Json;
using System;

namespace CybeLix
{
    /// <summary>
    /// 商品策略码表接口
    /// </summary>
    public class CommonDiscountCodeClient
    {
        /// <summary>
        /// 商品策略码表基础数据 
        /// </summary>
        /// <param name="flowId">每日下载游标</param>
        /// <param name="branchId">门店编码</param>
        /// <returns></returns>
        public SyncListResponse<CommonDiscountCodeEntity> GetCommonDiscountCodeEntity(int flowId, string branchId)
        {
            string baseUrl = ClientGlobal.BaseAddress;
            // The signed text repeats the query pairs exactly as the URL carries them, right after
            // AppKey; for flowId 3 and branchId "S1" it is AppKey + "flowId=3&branchId=S1".
            string sign = SignHelper.Sign(string.Format("{0}flowId={1}&branchId={2}", ClientGlobal.AppKey, flowId, branchId));
            string url = string.Format("{0}/posapi/CommonDiscountCode/GetCommonDiscountCodeEntity?flowId={1}&branchId={2}&sign={3}", baseUrl, flowId, branchId, sign);

            // The second argument, 30 * 1000 = 30000, is the timeout handed to HttpUtility.Get.
            string result = HttpUtility.Get(url, 30 * 1000);

            ApiResponse<SyncListResponse<CommonDiscountCodeEntity>> tmp = null;
            try
            {
                // Null JSON values are skipped instead of assigned, and floating-point numbers are
                // read as decimal rather than double.
                tmp = JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<CommonDiscountCodeEntity>>>(result, new JsonSerializerSettings()
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    FloatParseHandling = FloatParseHandling.Decimal
                });
            }
            catch
            {
                // Any parse failure is replaced by a plain Exception carrying the full URL, sign
                // included, and the raw response text; the original exception is not attached.
                throw new Exception($"Json解析错误:Url:{url},数据集:{result}");
            }

            if (tmp.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return tmp.Data;
            }
            else
            {
                // A non-success Code never returns Data; the exception built from Code and Message
                // is thrown to the caller.
                throw ApiClientTool.ThrowException(tmp.Code, tmp.Message);
            }
        }

        /// <summary>
        /// 检查商品编码是否已使用
        /// </summary>
        /// <param name="branchId">门店编码</param>
        /// <param name="code">商品编码</param>
        /// <param name="itemId">商品主数据编码</param>
        /// <param name="itemClsId">商品分类编码</param>
        /// <returns></returns>
        public bool CheckedCommonDiscountCodeUsed(string branchId, string code, string itemId, string itemClsId)
        {
            string baseUrl = ClientGlobal.BaseAddress;
            // The four keys are signed in URL order, right after AppKey and with no separator.
            string sign = SignHelper.Sign(string.Format("{0}branchId={1}&code={2}&itemId={3}&itemClsId={4}", ClientGlobal.AppKey, branchId, code, itemId, itemClsId));
            string url = string.Format("{0}/posapi/CommonDiscountCode/CheckedCommonDiscountCodeUsed?branchId={1}&code={2}&itemId={3}&itemClsId={4}&sign={5}", baseUrl, branchId, code, itemId, itemClsId, sign);

            string result = HttpUtility.Get(url, 30 * 1000);

            ApiResponse<bool> tmp = null;
            try
            {
                tmp = JsonConvert.DeserializeObject<ApiResponse<bool>>(result, new JsonSerializerSettings()
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    FloatParseHandling = FloatParseHandling.Decimal
                });
            }
            catch
            {
                throw new Exception($"Json解析错误:Url:{url},数据集:{result}");
            }


            if (tmp.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return tmp.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(tmp.Code, tmp.Message);
            }
        }
    }
}

/*
 * Calls the FreshDiscountCode service with three GETs. The first returns a SyncListResponse of
 * entities for a flowId and branchId. The second checks whether a code is already used for a
 * store, item and item class, and the third returns a DataTable filtered by code type, item, item
 * class and a flag. Every method builds a sign from AppKey and its query pairs and sends the same
 * pairs plus that sign in the URL. It then parses the JSON envelope and returns Data only when
 * Code equals the success value, keeping no instance state.
 */
using VelleVel;
using Newtonsoft.Json;
using System;
using System.Data;

namespace CybeLix
{
    /// <summary>
    /// 生鲜策略码表接口
    /// </summary>
    public class FreshDiscountCodeClient
    {
        /// <summary>
        /// 生鲜策略码表基础数据 
        /// </summary>
        /// <param name="flowId">每日下载游标</param>
        /// <param name="branchId">门店编码</param>
        /// <returns></returns>
        public SyncListResponse<FreshDiscountCodeEntity> GetFreshDiscountCodeEntity(int flowId, string branchId)
        {
            string baseUrl = ClientGlobal.BaseAddress;
            // flowId is formatted as a plain integer, so flowId 0 signs as AppKey +
            // "flowId=0&branchId=" followed by the branch code.
            string sign = SignHelper.Sign(string.Format("{0}flowId={1}&branchId={2}", ClientGlobal.AppKey, flowId, branchId));
            string url = string.Format("{0}/posapi/FreshDiscountCode/GetFreshDiscountCodeEntity?flowId={1}&branchId={2}&sign={3}", baseUrl, flowId, branchId, sign);

            string result = HttpUtility.Get(url, 30 * 1000);

            ApiResponse<SyncListResponse<FreshDiscountCodeEntity>> tmp = null;
            try
            {
                tmp = JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<FreshDiscountCodeEntity>>>(result, new JsonSerializerSettings()
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    FloatParseHandling = FloatParseHandling.Decimal
                });
            }
            catch
            {
                // The thrown message embeds the URL and the unparsed body, which is the only trace
                // of the server reply once parsing fails.
                throw new Exception($"Json解析错误:Url:{url},数据集:{result}");
            }


            // A success code returns Data untouched; any other code goes to
            // ApiClientTool.ThrowException and its exception is thrown, so callers never get a
            // partial result.
            if (tmp.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return tmp.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(tmp.Code, tmp.Message);
            }
        }

        /// <summary>
        /// 检查生鲜编码是否已使用
        /// </summary>
        /// <param name="branchId">门店编码</param>
        /// <param name="code">生鲜编码</param>
        /// <param name="itemId">商品主数据编码</param>
        /// <param name="itemClsId">商品分类编码</param>
        /// <returns></returns>
        public  bool CheckedFreshDiscountCodeUsed(string branchId, string code, string itemId, string itemClsId)
        {
            string baseUrl = ClientGlobal.BaseAddress;
            // Signed text is AppKey followed by branchId, code, itemId and itemClsId, in the same
            // order as the URL below.
            string sign = SignHelper.Sign(string.Format("{0}branchId={1}&code={2}&itemId={3}&itemClsId={4}", ClientGlobal.AppKey, branchId, code, itemId, itemClsId));
            string url = string.Format("{0}/posapi/FreshDiscountCode/CheckedFreshDiscountCodeUsed?branchId={1}&code={2}&itemId={3}&itemClsId={4}&sign={5}", baseUrl, branchId, code, itemId, itemClsId, sign);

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

        /// <summary>
        /// 获取策略码
        /// </summary>
        /// <param name="discountCode">策略码类型</param>
        /// <param name="itemid">商品编码</param>
        /// <param name="itemclsid">分类级别分类编码</param>
        /// <param name="FreshFlag">生鲜标识(0,1)</param>
        /// <returns></returns>
        public  DataTable GetDiscountCodeList(string discountCode, string itemid, string itemclsid,string FreshFlag="1")
        {
            // FreshFlag defaults to "1", and whatever value arrives is both signed and sent, so
            // omitting it signs and sends FreshFlag=1.
            string baseUrl = ClientGlobal.BaseAddress;
            // The names here are lower-case itemid and itemclsid, matching the URL exactly; keep
            // the signed and sent names identical character for character.
            string sign = SignHelper.Sign(string.Format("{0}discountCode={1}&itemid={2}&itemclsid={3}&FreshFlag={4}", ClientGlobal.AppKey, discountCode, itemid, itemclsid,FreshFlag));
            string url = string.Format("{0}/posapi/FreshDiscountCode/GetDiscountCodeList?discountCode={1}&itemid={2}&itemclsid={3}&FreshFlag={4}&sign={5}", baseUrl, discountCode, itemid, itemclsid, FreshFlag, sign);

            string result = HttpUtility.Get(url, 30 * 1000);

            ApiResponse<DataTable> tmp = null;
            try
            {
                // Json.NET builds the DataTable by inferring column types from the JSON values;
                // with decimal float parsing, fractional numbers land in decimal columns.
                tmp = JsonConvert.DeserializeObject<ApiResponse<DataTable>>(result, new JsonSerializerSettings()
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
                // The table is returned as parsed, with no columns renamed or rows filtered here.
                return tmp.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(tmp.Code, tmp.Message);
            }
        }
    }
}

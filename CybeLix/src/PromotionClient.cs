/*
 * Calls the Promotion service for sync data and for lookups by sheet or ticket. Two methods fetch
 * sync batches by flowId, one of them scoped to a branch. Three look up over-limit rows, a present
 * flag or a gift-ticket cancel record by sheet or ticket id, and the last sends a gift-ticket
 * cancel request with operator details. Each signs AppKey plus the query pairs, GETs the URL with
 * the sign last and parses the JSON envelope with decimal float handling. It returns Data on the
 * success code or throws, and only ClientGlobal settings are shared between calls.
 */
using VelleVel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace CybeLix
{
    /// <summary>
    /// The class holds no fields, so one instance can serve any number of calls against the current
    /// ClientGlobal settings.
    /// </summary>
    public class PromotionClient
    {
        /// <summary>
        /// 促销信息(商品级)接口 
        /// </summary>
        /// <param name="flowId">每日下载游标</param>
        /// <param name="branchId">门店编码</param>
        /// <returns></returns>
        public SyncListResponse<PromotionEntity> GetPromotionEntity(int flowId, string branchId)
        {
            string baseUrl = ClientGlobal.BaseAddress;
            // The signed text is AppKey followed directly by the query pairs, in the same names,
            // order and values as the URL below, with no separator. For example, flowId 5 and
            // branchId "B01" sign as AppKey + "flowId=5&branchId=B01". Changing a parameter in one
            // place but not the other will make the signatures disagree.
            string sign = SignHelper.Sign(string.Format("{0}flowId={1}&branchId={2}", ClientGlobal.AppKey, flowId,branchId));
            string url = string.Format("{0}/posapi/Promotion/GetPromotionEntity?flowId={1}&branchId={2}&sign={3}", baseUrl, flowId, branchId, sign);

            // 30 * 1000 = 30000 is passed as the timeout; the body that comes back is kept as text
            // for the parse step and for the error message.
            string result = HttpUtility.Get(url, 30 * 1000);

            ApiResponse<SyncListResponse<PromotionEntity>> tmp = null;
            try
            {
                // NullValueHandling.Ignore leaves a property at its initial value when the JSON
                // holds null for it, instead of writing null into it.
                tmp = JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<PromotionEntity>>>(result, new JsonSerializerSettings()
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    FloatParseHandling = FloatParseHandling.Decimal
                });
            }
            catch
            {
                // Wrapping the parse error keeps the URL and raw body for diagnosis but drops the
                // inner exception's type and stack.
                throw new Exception($"Json解析错误:Url:{url},数据集:{result}");
            }

            // Only the success code releases Data; every other Code, even with a Data payload
            // present, ends in the exception ApiClientTool.ThrowException builds.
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
        /// 超限集合
        /// </summary>
        /// <param name="flowId">每日下载游标</param>
        /// <returns></returns>
        public SyncListResponse<OverAlllimitEntity> GetOverAlllimitEntityList(int flowId)
        {
            string baseUrl = ClientGlobal.BaseAddress;
            // This call has no branch parameter, so only flowId follows AppKey in the signed text.
            string sign = SignHelper.Sign(string.Format("{0}flowId={1}", ClientGlobal.AppKey, flowId));
            // The sign is appended after flowId, last in the query, as in every other call here.
            string url = string.Format("{0}/posapi/Promotion/GetOverAlllimitEntityList?flowId={1}&sign={2}", baseUrl, flowId, sign);
            string result = HttpUtility.Get(url, 30 * 1000);

            ApiResponse<SyncListResponse<OverAlllimitEntity>> tmp = null;
            try
            {
                // The envelope has the same shape as GetPromotionEntity's, with OverAlllimitEntity
                // rows inside the SyncListResponse.
                tmp = JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<OverAlllimitEntity>>>(result, new JsonSerializerSettings()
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
        /// 获取频次超限
        /// </summary>
        /// <param name="sheetId"></param>
        /// <returns></returns>
        public  List<OverAlllimit> GetOverAlllimit(string sheetId)
        {
            string baseUrl = ClientGlobal.BaseAddress;
            // sheetId is the only signed pair, so with sheetId "P100" the signed text is AppKey +
            // "sheetId=P100".
            string sign = SignHelper.Sign(string.Format("{0}sheetId={1}", ClientGlobal.AppKey, sheetId));
            string url = string.Format("{0}/posapi/Promotion/GetOverAlllimit?sheetId={1}&sign={2}", baseUrl, sheetId, sign);
            string result = HttpUtility.Get(url, 30 * 1000);

            ApiResponse<List<OverAlllimit>> tmp = null;
            try
            {
                tmp = JsonConvert.DeserializeObject<ApiResponse<List<OverAlllimit>>>(result, new JsonSerializerSettings()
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
                // A success code returns the list as deserialized; a JSON null data value is
                // skipped rather than assigned.
                return tmp.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(tmp.Code, tmp.Message);
            }
        }

        /// <summary>
        /// 获取赠送促销标识
        /// </summary>
        /// <param name="sheetId"></param>
        /// <returns></returns>
        public string GetPromotionPresentFlag(string sheetId)
        {
            string baseUrl = ClientGlobal.BaseAddress;
            // Signing matches GetOverAlllimit, so both calls produce the same sign for the same
            // sheet and differ only in the URL path.
            string sign = SignHelper.Sign(string.Format("{0}sheetId={1}", ClientGlobal.AppKey, sheetId));
            string url = string.Format("{0}/posapi/Promotion/GetPromotionPresentFlag?sheetId={1}&sign={2}", baseUrl, sheetId, sign);

            string result = HttpUtility.Get(url, 30 * 1000);

            ApiResponse<string> tmp = null;
            try
            {
                tmp = JsonConvert.DeserializeObject<ApiResponse<string>>(result, new JsonSerializerSettings()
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
                // Data is returned as the raw string from the envelope; the flag value is not
                // parsed here.
                return tmp.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(tmp.Code, tmp.Message);
            }
        }

        /// <summary>
        /// 获取抵用券取消对象
        /// </summary>
        /// <param name="giftTicketId">抵用券Id</param>
        /// <param name="branchId">门店编码</param>
        /// <returns></returns>
        public  GiftTicketCancel GetGiftTicketCancel(string giftTicketId, string branchId)
        {
            string baseUrl = ClientGlobal.BaseAddress;
            // Signed order is giftTicketId then branchId, matching the URL.
            string sign = SignHelper.Sign(string.Format("{0}giftTicketId={1}&branchId={2}", ClientGlobal.AppKey, giftTicketId, branchId));
            string url = string.Format("{0}/posapi/Promotion/GetGiftTicketCancel?giftTicketId={1}&branchId={2}&sign={3}", baseUrl, giftTicketId, branchId, sign);

            string result = HttpUtility.Get(url, 30 * 1000);

            ApiResponse<GiftTicketCancel> tmp = null;
            try
            {
                tmp = JsonConvert.DeserializeObject<ApiResponse<GiftTicketCancel>>(result, new JsonSerializerSettings()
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
                // The returned GiftTicketCancel is whatever the service placed in Data; this
                // lookup sends no operator details, unlike GiftTicketCancel below.
                return tmp.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(tmp.Code, tmp.Message);
            }
        }

        /// <summary>
        /// 抵用券取消
        /// </summary>
        /// <param name="giftTicketId">抵用券Id</param>
        /// <param name="operId">操作员工号</param>
        /// <param name="operName">操作员姓名</param>
        /// <param name="loginIP">计算机IP</param>
        /// <param name="organNo">门店编码</param>
        /// <returns></returns>
        public  GiftTicketCancel GiftTicketCancel(string giftTicketId, string operId, string operName, string loginIP, string organNo)
        {
            string baseUrl = ClientGlobal.BaseAddress;
            // Five pairs are signed in URL order: giftTicketId, operId, operName, loginIP,
            // organNo. The store code travels under the name organNo here, not branchId, and the
            // signed text uses that same name.
            string sign = SignHelper.Sign(string.Format("{0}giftTicketId={1}&operId={2}&operName={3}&loginIP={4}&organNo={5}", ClientGlobal.AppKey, giftTicketId, operId, operName, loginIP, organNo));
            string url = string.Format("{0}/posapi/Promotion/GiftTicketCancel?giftTicketId={1}&operId={2}&operName={3}&loginIP={4}&organNo={5}&sign={6}",
                baseUrl, giftTicketId, operId, operName, loginIP, organNo, sign);

            // Although this call cancels a ticket, it is issued as a GET with the same 30000
            // timeout as the lookups.
            string result = HttpUtility.Get(url, 30 * 1000);

            ApiResponse<GiftTicketCancel> tmp = null;
            try
            {
                // The envelope has the same shape as GetGiftTicketCancel's, so both methods return
                // a GiftTicketCancel object.
                tmp = JsonConvert.DeserializeObject<ApiResponse<GiftTicketCancel>>(result, new JsonSerializerSettings()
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
                // A non-success cancellation surfaces only as the exception from
                // ApiClientTool.ThrowException; there is no false or null return path.
                throw ApiClientTool.ThrowException(tmp.Code, tmp.Message);
            }
        }       
    }
}

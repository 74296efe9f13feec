/*
 * Sends order lists, return-order lists and a membership purchase to the server as JSON POST
 * bodies. Each call uses a 30000 timeout argument and adds no sign value. Every method unwraps the
 * ApiResponse the same way: Data on the Success code, the exception from ApiClientTool otherwise,
 * and a plain Exception with the URL and raw body when the reply does not parse as the expected
 * type.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CybeLix
{
    public class YSClient
    {
        /// <summary>
        /// The whole list is sent in one body, and Data is deserialized into a new list rather than
        /// into the one passed in. Anything the server changed appears only in the returned list.
        /// </summary>
        public List<YSOrderEntity> InsertYSOrderEntity(List<YSOrderEntity> request)
        {
            var url = ClientGlobal.BaseAddress + "/posapi/YS/InsertYSOrderEntity";
            string json = JsonConvert.SerializeObject(request);
            string back = HttpUtility.Post(url, json, 30 * 1000);
            ApiResponse<List<YSOrderEntity>> result = null;
            try
            {
                result = JsonConvert.DeserializeObject<ApiResponse<List<YSOrderEntity>>>(back);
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
        /// <summary>
        /// Follows the same flow as InsertYSOrderEntity, for return orders. An empty list
        /// serializes as [] and is still posted.
        /// </summary>
        public List<YSReturnOrderEntity> InsertYSReturnOrderEntity(List<YSReturnOrderEntity> request)
        {
            var url = ClientGlobal.BaseAddress + "/posapi/YS/InsertYSReturnOrderEntity";
            string json = JsonConvert.SerializeObject(request);
            string back = HttpUtility.Post(url, json, 30 * 1000);
            ApiResponse<List<YSReturnOrderEntity>> result = null;
            try
            {
                result = JsonConvert.DeserializeObject<ApiResponse<List<YSReturnOrderEntity>>>(back);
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

        /// <summary>
        /// Returns the bool in Data on success. A success reply that omits Data also yields false,
        /// so false alone does not distinguish a missing value from an explicit false.
        /// </summary>
        public bool BuyYSPaymentMember(BuySuperVipRequest request)
        {
            var url = ClientGlobal.BaseAddress + "/posapi/YS/BuyYSPaymentMember";
            string json = JsonConvert.SerializeObject(request);
            string back = HttpUtility.Post(url, json, 30 * 1000);
            ApiResponse<bool> result = null;
            try
            {
                result = JsonConvert.DeserializeObject<ApiResponse<bool>>(back);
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

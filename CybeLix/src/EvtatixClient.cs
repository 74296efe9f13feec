/*
 * Wraps four server calls under /posapi/Evtatix: two GETs that sign their query and two POSTs that
 * send JSON bodies. Each call builds its URL from ClientGlobal.BaseAddress, goes through
 * HttpUtility with a 30-second timeout, and parses an ApiResponse envelope with Json.NET. Data is
 * returned only when Code equals the Success value. Any other code is passed with its message to
 * ApiClientTool.ThrowException, and the result is thrown. A body that cannot be parsed becomes a
 * plain Exception carrying the URL and the raw body.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace CybeLix
{
    public class EvtatixClient
    {
        /// <summary>
        /// 获取外送单门店配置信息
        /// </summary>
        /// <param name="branchId">门店编号</param>
        /// <returns>对象列表</returns>
        public EvtatixBranchSetEntity GetEvtatixBranchSet(string branchId)
        {
            string host = ClientGlobal.BaseAddress;
            // The signed text is just the query pair, so branchId 001 signs "branchId=001"; it
            // must stay in step with the branchId placed in the URL below.
            string sign = SignHelper.Sign(string.Format("{0}branchId={1}", "", branchId));
            string url = string.Format("{0}/posapi/Evtatix/GetEvtatixBranchSet?branchId={1}&sign={2}", host, branchId, sign);
            string response = HttpUtility.Get(url, 30000);
            ApiResponse<EvtatixBranchSetEntity> apiRes = null;
            try
            {
                // Nulls in the JSON leave properties at their defaults, and untyped floating
                // numbers are read as decimal; the POST methods below parse with default settings
                // instead.
                var settings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    FloatParseHandling = FloatParseHandling.Decimal
                };
                apiRes = JsonConvert.DeserializeObject<ApiResponse<EvtatixBranchSetEntity>>(response, settings);
            }
            catch
            {
                // Any parse failure is replaced by this message with the URL and raw body; the
                // original exception is not attached as InnerException.
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, response));
            }
            // A Success envelope with no data returns null here rather than throwing.
            if (apiRes.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return apiRes.Data;
            }
            else
            {
                // ThrowException is called for its return value, which is thrown here, so the
                // exception type comes from that helper and not from this method.
                throw ApiClientTool.ThrowException(apiRes.Code, apiRes.Message);
            }
        }

        /// <summary>
        /// 上传外送单门店配置信息
        /// </summary>
        /// <param name="request">请求对象</param>
        /// <returns>上传是否成功</returns>
        public bool UpLoadEvtatixBranchSet(EvtatixBranchSetEntity request)
        {
            string url = ClientGlobal.BaseAddress + "/posapi/Evtatix/UpLoadEvtatixBranchSet";
            // The whole entity is sent with default Json.NET settings, so null properties are
            // written out as null.
            string content = JsonConvert.SerializeObject(request);
            string response = HttpUtility.Post(url, content, 30000);
            ApiResponse<bool> apiRes = null;
            try
            {
                apiRes = JsonConvert.DeserializeObject<ApiResponse<bool>>(response);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, response));
            }
            if (apiRes.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Data is the server's bool, so false with a Success code is returned as false and
                // is not thrown.
                return apiRes.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(apiRes.Code, apiRes.Message);
            }
        }

        /// <summary>
        /// 新增新单订单
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public List<EvtatixRetailEntity>  InsertEvtatixRetailEntity(List<EvtatixRetailEntity> request)
        {
            string url = ClientGlobal.BaseAddress + "/posapi/Evtatix/InsertEvtatixRetailEntity";
            // The whole list goes in one request, and the list returned is whatever the server
            // sends back in Data.
            string content = JsonConvert.SerializeObject(request);
            string response = HttpUtility.Post(url, content, 30000);
            ApiResponse<List<EvtatixRetailEntity>> apiRes = null;
            try
            {
                apiRes = JsonConvert.DeserializeObject<ApiResponse<List<EvtatixRetailEntity>>>(response);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, response));
            }
            if (apiRes.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return apiRes.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(apiRes.Code, apiRes.Message);
            }
        }

        /// <summary>
        /// 查询批次
        /// </summary>
        /// <returns>批次</returns>
        public EvtatixPalyAisleEntity ErpQueryPlay()
        {
            string host = ClientGlobal.BaseAddress;
            string sign = SignHelper.Sign(string.Format("{0}", ""));
            string url = string.Format("{0}/posapi/Evtatix/ErpQueryPlay?&sign={1}", host, sign);
            string response = HttpUtility.Get(url, 30000);
            ApiResponse<EvtatixPalyAisleEntity> apiRes = null;
            try
            {
                var settings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    FloatParseHandling = FloatParseHandling.Decimal
                };
                apiRes = JsonConvert.DeserializeObject<ApiResponse<EvtatixPalyAisleEntity>>(response, settings);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, response));
            }
            if (apiRes.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return apiRes.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(apiRes.Code, apiRes.Message);
            }
        }
    }
}

/*
 * Wraps the gift-ticket endpoints of the POS API: store-side lookups of ticket classes, card
 * records and item, brand and subclass lists, a customer's held tickets, ticket consumption and
 * consumption query, plus two JSON POST calls. Each GET method builds its URL from
 * ClientGlobal.BaseAddress, signs the service key followed by the same parameter text it puts in
 * the query, and deserializes an ApiResponse envelope with nulls ignored and floats read as
 * decimal. The two POST methods send a serialized body with no sign and parse with default
 * settings. Every method returns Data only when Code equals the success value, and otherwise
 * throws the exception chosen by ApiClientTool.ThrowException.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace CybeLix
{
    /// <summary>
    /// 礼品券Client
    /// </summary>
    public class GiftTicketClient
    {
        #region 小票
        /// <summary>
        /// 获取本门店自编码数据
        /// </summary>
        /// <param name="flowId">1或2 自编码数据  1或2 返回除1 2的类别数据</param>
        /// <returns></returns>
        public SyncListResponse<GiftTicketClsEntity> GetGiftTicketClsEntityList(int flowId)
        {
            // BaseAddress is read on every call, so a change to ClientGlobal.BaseAddress affects
            // the next request without recreating the client.
            string apiServer = ClientGlobal.BaseAddress;
            // flowId is an int, so its decimal text is identical in the signed string and the
            // query. For example, flowId 2 signs the service key followed by flowId=2.
            string sign = SignHelper.Sign($"{SignHelper.VelmeRioServiceSignKey}flowId={flowId}");
            string url = $"{apiServer}/posapi/GiftTicket/GetGiftTicketClsEntityList?flowId={flowId}&sign={sign}";

            string data = HttpUtility.Get(url, 30000);
            ApiResponse<SyncListResponse<GiftTicketClsEntity>> response = null;
            try
            {
                // NullValueHandling.Ignore leaves a member at its initial value when the JSON
                // holds null. FloatParseHandling.Decimal makes fractional numbers that land in
                // untyped slots decimal instead of double.
                response = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<GiftTicketClsEntity>>>(data, new Newtonsoft.Json.JsonSerializerSettings { NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal });
            }
            catch
            {
                // This also catches a null body, because deserializing null throws. The new
                // message holds the URL and raw data but not the original exception.
                throw new Exception($"Json解析错误:Url:{url},数据集:{data}");
            }

            // Success is the only code that returns Data, and Data can still be null if the server
            // left it out.
            if (response.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return response.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(response.Code, response.Message);
            }
        }

        /// <summary>
        /// 提交到总部
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public bool SaveGiftTicketActivityEntry(List<PromotionGiftEntity> request)
        {
            // There is no query string and no sign here; the list travels in the POST body.
            string url = ClientGlobal.BaseAddress + $"/posapi/GiftTicket/SaveGiftTicketActivityEntry";

            // A null list serializes to the JSON text null instead of failing at this step.
            string requestParam = Newtonsoft.Json.JsonConvert.SerializeObject(request);
            string reponse = HttpUtility.Post(url, requestParam, 30000);
            ApiResponse<bool> responseObj = null;
            try
            {
                // Unlike the GET methods, this parse uses default serializer settings, with no
                // null skipping or decimal float handling.
                responseObj = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<bool>>(reponse);
            }
            catch
            {
                throw new Exception($"Json解析错误:Url:{url},数据集:{reponse}");
            }

            if (responseObj.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // The result is the server's Data flag, so a success Code with Data false returns
                // false instead of throwing.
                return responseObj.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseObj.Code, responseObj.Message);
            }
        }


        /// <summary>
        /// 获取当前最大的GiftId
        /// </summary>
        /// <param name="sysId"></param>
        /// <param name="posId"></param>
        /// <param name="nowDate"></param>
        /// <returns></returns>
        public string NowMaxGiftId(string sysId, string posId, string nowDate)
        {
            string apiServer = ClientGlobal.BaseAddress;
            // The three pairs are signed in the exact order sysId, posId, nowDate that the query
            // uses. nowDate is a caller-supplied string inserted unchanged into both.
            string sign = SignHelper.Sign($"{SignHelper.VelmeRioServiceSignKey}sysId={sysId}&posId={posId}&nowDate={nowDate}");
            string url = $"{apiServer}/posapi/GiftTicket/NowMaxGiftId?sysId={sysId}&posId={posId}&nowDate={nowDate}&sign={sign}";

            string data = HttpUtility.Get(url, 30000);
            ApiResponse<string> response = null;
            try
            {
                response = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<string>>(data, new Newtonsoft.Json.JsonSerializerSettings { NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal });
            }
            catch
            {
                throw new Exception($"Json解析错误:Url:{url},数据集:{data}");
            }

            if (response.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // The id comes back as the string the server sent; nothing here parses or
                // increments it.
                return response.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(response.Code, response.Message);
            }
        }

        /// <summary>
        /// 批量查询卡信息
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public DataTable GetGiftCertificateEntitys(List<string> request)
        {
            // This is the batch form of GetGiftCertificateEntity: the card numbers go as a JSON
            // array in the POST body instead of a signed query.
            string url = ClientGlobal.BaseAddress + $"/posapi/GiftTicket/GetGiftCertificateEntitys";

            string requestParam = Newtonsoft.Json.JsonConvert.SerializeObject(request);
            string reponse = HttpUtility.Post(url, requestParam, 30000);
            ApiResponse<DataTable> responseObj = null;
            try
            {
                // Data is read into a DataTable through Newtonsoft's built-in DataTable converter,
                // which expects an array of row objects.
                responseObj = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<DataTable>>(reponse);
            }
            catch
            {
                throw new Exception($"Json解析错误:Url:{url},数据集:{reponse}");
            }

            if (responseObj.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return responseObj.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(responseObj.Code, responseObj.Message);
            }
        }

        /// <summary>
        /// 单张 查询卡信息
        /// </summary>
        /// <param name="giftCardNo"></param>
        /// <returns></returns>
        public DataTable GetGiftCertificateEntity(string giftCardNo)
        {
            string apiServer = ClientGlobal.BaseAddress;
            // For a single card, only giftCardNo=value follows the service key in the signed text.
            string sign = SignHelper.Sign($"{SignHelper.VelmeRioServiceSignKey}giftCardNo={giftCardNo}");
            string url = $"{apiServer}/posapi/GiftTicket/GetGiftCertificateEntity?giftCardNo={giftCardNo}&sign={sign}";

            string data = HttpUtility.Get(url, 30000);
            ApiResponse<DataTable> response = null;
            try
            {
                // This uses the same DataTable mapping as the batch call, but with nulls skipped
                // and untyped fractions read as decimal. The converter infers column types from
                // the values in the first row.
                response = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<DataTable>>(data, new Newtonsoft.Json.JsonSerializerSettings { NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal });
            }
            catch
            {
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

        /// <summary>
        /// 根据ID查询卡商品大类
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public List<GiftTicketClsItemEntity> GetGiftTicketClsItemEntity(string id)
        {

            string apiServer = ClientGlobal.BaseAddress;
            // The item, brand and subclass lookups share this shape and differ only in endpoint
            // path and list element type. Each signs the service key followed by id=value.
            string sign = SignHelper.Sign($"{SignHelper.VelmeRioServiceSignKey}id={id}");
            string url = $"{apiServer}/posapi/GiftTicket/GetGiftTicketClsItemEntity?id={id}&sign={sign}";

            string data = HttpUtility.Get(url, 30000);
            ApiResponse<List<GiftTicketClsItemEntity>> response = null;
            try
            {
                response = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<List<GiftTicketClsItemEntity>>>(data, new Newtonsoft.Json.JsonSerializerSettings { NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal });
            }
            catch
            {
                throw new Exception($"Json解析错误:Url:{url},数据集:{data}");
            }

            if (response.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // If the response omits Data or sends null for it, this returns null rather than
                // an empty list.
                return response.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(response.Code, response.Message);
            }
        }

        /// <summary>
        /// 根据ID查询卡商品品牌
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public List<GiftTicketClsBrandEntity> GetGiftTicketClsBrandEntity(string id)
        {

            string apiServer = ClientGlobal.BaseAddress;
            string sign = SignHelper.Sign($"{SignHelper.VelmeRioServiceSignKey}id={id}");
            // This takes the same id parameter as the item lookup; only the
            // GetGiftTicketClsBrandEntity path segment selects brands instead of items.
            string url = $"{apiServer}/posapi/GiftTicket/GetGiftTicketClsBrandEntity?id={id}&sign={sign}";

            string data = HttpUtility.Get(url, 30000);
            ApiResponse<List<GiftTicketClsBrandEntity>> response = null;
            try
            {
                response = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<List<GiftTicketClsBrandEntity>>>(data, new Newtonsoft.Json.JsonSerializerSettings { NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal });
            }
            catch
            {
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

        /// <summary>
        /// 根据ID查询卡商品小类
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public List<GiftTicketClsItemClsEntity> GetGiftTicketClsItemClsEntity(string id)
        {

            string apiServer = ClientGlobal.BaseAddress;
            string sign = SignHelper.Sign($"{SignHelper.VelmeRioServiceSignKey}id={id}");
            // The id is signed and sent the same way as for items and brands; this path segment
            // returns the subclass list.
            string url = $"{apiServer}/posapi/GiftTicket/GetGiftTicketClsItemClsEntity?id={id}&sign={sign}";

            string data = HttpUtility.Get(url, 30000);
            ApiResponse<List<GiftTicketClsItemClsEntity>> response = null;
            try
            {
                response = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<List<GiftTicketClsItemClsEntity>>>(data, new Newtonsoft.Json.JsonSerializerSettings { NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal });
            }
            catch
            {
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
        #endregion

        #region 客户端
        /// <summary>
        /// 查询客户持有的礼品券记录
        /// </summary>
        /// <param name="VipId"></param>
        /// <param name="BranchId"></param>
        /// <param name="SelectDetail"></param>
        /// <returns></returns>
        public List<GiftTicketInfoEntity> GetGiftTicket(string VipId, string BranchId, bool SelectDetail = false)
        {
            string apiServer = ClientGlobal.BaseAddress;
            // A bool interpolates as True or False, so by default SelectDetail=False is both
            // signed and sent. The signed text and the query must keep identical casing and order:
            // VipId, BranchId, SelectDetail.
            string sign = SignHelper.Sign($"{SignHelper.VelmeRioServiceSignKey}VipId={VipId}&BranchId={BranchId}&SelectDetail={SelectDetail}");
            string url = $"{apiServer}/posapi/GiftTicket/GetGiftTicket?VipId={VipId}&BranchId={BranchId}&SelectDetail={SelectDetail}&sign={sign}";

            string data = HttpUtility.Get(url, 30000);
            ApiResponse<List<GiftTicketInfoEntity>> response = null;
            try
            {
                response = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<List<GiftTicketInfoEntity>>>(data, new Newtonsoft.Json.JsonSerializerSettings { NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal });
            }
            catch
            {
                throw new Exception($"Json解析错误:Url:{url},数据集:{data}");
            }

            if (response.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Each entry is a ticket record for the given VipId and BranchId, with detail
                // fields filled only as SelectDetail asked the server.
                return response.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(response.Code, response.Message);
            }
        }
        #endregion

        #region 赠劵核销
        /// <summary>
        /// 营销接口
        /// </summary>
        /// <param name="sn"></param>
        /// <param name="num"></param>
        /// <param name="loginKey"></param>
        /// <returns></returns>
        public YsConsume YsConsumeTicket(string sn,int num, string loginKey)
        {
            string apiServer = ClientGlobal.BaseAddress;
            // num is signed between sn and loginKey, matching its place in the query. For example,
            // sn A1, num 3 and loginKey K sign the service key followed by sn=A1&num=3&loginKey=K.
            string sign = SignHelper.Sign($"{SignHelper.VelmeRioServiceSignKey}sn={sn}&num={num}&loginKey={loginKey}");
            string url = $"{apiServer}/posapi/GiftTicket/YsConsumeTicket?sn={sn}&num={num}&loginKey={loginKey}&sign={sign}";

            // Consumption goes out as a GET request with every argument, loginKey included, placed
            // in the URL.
            string data = HttpUtility.Get(url, 30000);
            ApiResponse<YsConsume> response = null;
            try
            {
                response = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<YsConsume>>(data, new Newtonsoft.Json.JsonSerializerSettings { NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal });
            }
            catch
            {
                throw new Exception($"Json解析错误:Url:{url},数据集:{data}");
            }

            if (response.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // The YsConsume result is returned as parsed; no field of it is checked before
                // returning.
                return response.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(response.Code, response.Message);
            }
        }

        /// <summary>
        /// 营销接口
        /// </summary>
        /// <param name="sn"></param>
        /// <param name="loginKey"></param>
        /// <returns></returns>
        public YsConsume YsQueryConsumeTicket(string sn, string loginKey)
        {
            string apiServer = ClientGlobal.BaseAddress;
            // This works like YsConsumeTicket without num, signing the service key followed by sn
            // and loginKey in query order.
            string sign = SignHelper.Sign($"{SignHelper.VelmeRioServiceSignKey}sn={sn}&loginKey={loginKey}");
            string url = $"{apiServer}/posapi/GiftTicket/YsQueryConsumeTicket?sn={sn}&loginKey={loginKey}&sign={sign}";

            string data = HttpUtility.Get(url, 30000);
            ApiResponse<YsConsume> response = null;
            try
            {
                // The result is parsed into the same YsConsume type with the same settings as the
                // consume call.
                response = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<YsConsume>>(data, new Newtonsoft.Json.JsonSerializerSettings { NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal });
            }
            catch
            {
                throw new Exception($"Json解析错误:Url:{url},数据集:{data}");
            }

            if (response.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return response.Data;
            }
            else
            {
                // For a given Code this throws the same mapped exception type as the consume call.
                throw ApiClientTool.ThrowException(response.Code, response.Message);
            }
        }

        #endregion

    }
}

/*
 * Calls the Retail endpoints under /posapi/Retail on the server at ClientGlobal.BaseAddress, with
 * one blocking method per endpoint. Read-style methods put their arguments into a key=value text,
 * have SignHelper.Sign produce a signature over it, and append the same pairs plus sign to the URL
 * for HttpUtility.Get. Write-style methods serialize a request object to JSON and send it with
 * HttpUtility.Post, with no signature. Each reply is parsed as an ApiResponse envelope: a Code
 * equal to the success value of VelleVel.OpenApiStateEnum returns Data, any other code throws the
 * exception built by ApiClientTool.ThrowException, and a body that cannot be parsed throws an
 * Exception carrying the URL and raw text. No state is kept between calls, so the methods can be
 * called in any order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Newtonsoft.Json;

namespace CybeLix
{
    /// <summary>
    /// Holds no fields; each method reads the base address at call time and builds its own
    /// serializer settings, so one instance can serve any mix of calls.
    /// </summary>
    public class RetailClient
    {
        #region 同步参数
        /// <summary>
        /// 获取结算币种
        /// </summary>
        public SyncListResponse<CurrencyEntity> GetCurrencyEntityList(int flowId)
        {
            // Read on each call rather than cached, so a change to ClientGlobal.BaseAddress takes
            // effect on the next request.
            string baseAddress = ClientGlobal.BaseAddress;
            // The signed text is the query string without the sign pair, in the same key order and
            // spelling; with flowId 5 it is "flowId=5". A change to a key, its order or its
            // formatting must be made both here and in the URL below, or the two no longer
            // describe the same request.
            string sign = SignHelper.Sign(string.Format("flowId={0}", flowId));
            // flowId is an int, so its text needs no escaping; sign comes last, after the pairs it
            // covers, and {0} is the base address so the parameters start at {1}.
            string urlApi = string.Format("{0}/posapi/Retail/GetCurrencyEntityList?flowId={1}&sign={2}", baseAddress, flowId, sign);
            // Blocking call that returns the reply body as text; 30000 is the timeout argument
            // that every method in this class passes.
            string json = HttpUtility.Get(urlApi, 30000);
            // Declared outside the try so the code after the catch can read what was parsed.
            ApiResponse<SyncListResponse<CurrencyEntity>> result = null;
            try
            {
                // Fresh settings per call. NullValueHandling.Ignore leaves a member at its default
                // when the JSON holds null for it, and FloatParseHandling.Decimal reads numbers
                // with a fraction as decimal wherever the target type does not already fix the
                // type, so a value such as 0.1 is not passed through double.
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Decimal;
                // Expects an envelope with Code, Message and Data, where Data has this endpoint's
                // result type; members missing from the JSON stay at their defaults.
                result = JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<CurrencyEntity>>>(json, setting);
            }
            catch
            {
                // Any parse failure is replaced by a new Exception whose message holds the URL,
                // sign included, and the raw body, so the failing reply can be seen from the
                // message alone.
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", urlApi, json));
            }
            // A reply that parses but carries any code other than the success value is treated as
            // a server-side failure, distinct from the parse error above.
            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Only Data is handed back; Code and Message are dropped on success, and because
                // nulls are ignored a JSON null Data comes back as null.
                return result.Data;
            }
            else
            {
                // ThrowException returns the exception that is thrown here, built from the
                // server's code and message.
                throw ApiClientTool.ThrowException(result.Code, result.Message);
            }
        }

        /// <summary>
        /// 获取单据打印模板数据
        /// </summary>
        public SyncListResponse<POSTemplateEntity> GetPOSTemplateEntityList(int flowId)
        {
            string baseAddress = ClientGlobal.BaseAddress;
            // Same flowId-only signature as the currency sync; with flowId 0 the signed text is
            // "flowId=0".
            string sign = SignHelper.Sign(string.Format("flowId={0}", flowId));
            string urlApi = string.Format("{0}/posapi/Retail/GetPOSTemplateEntityList?flowId={1}&sign={2}", baseAddress, flowId, sign);
            string json = HttpUtility.Get(urlApi, 30000);
            ApiResponse<SyncListResponse<POSTemplateEntity>> result = null;
            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Decimal;
                // Data is a SyncListResponse of POSTemplateEntity; any other body shape either
                // ends in the parse-error branch or leaves members at their defaults.
                result = JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<POSTemplateEntity>>>(json, setting);
            }
            catch
            {
                // Same parse-failure report as the other methods: URL and raw body in one message.
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", urlApi, json));
            }
            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // May be null on success if the server sent null for Data, since nulls are skipped
                // rather than assigned.
                return result.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(result.Code, result.Message);
            }
        }

        /// <summary>
        /// 获取打印模板图标
        /// </summary>
        public SyncListResponse<POSTemplatePicEntity> GetPOSTemplatePicEntityList(int flowId)
        {
            string baseAddress = ClientGlobal.BaseAddress;
            // Signed text and query carry only flowId, identical in shape to the template sync
            // above.
            string sign = SignHelper.Sign(string.Format("flowId={0}", flowId));
            string urlApi = string.Format("{0}/posapi/Retail/GetPOSTemplatePicEntityList?flowId={1}&sign={2}", baseAddress, flowId, sign);
            string json = HttpUtility.Get(urlApi, 30000);
            ApiResponse<SyncListResponse<POSTemplatePicEntity>> result = null;
            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Decimal;
                // Data is a SyncListResponse of POSTemplatePicEntity.
                result = JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<POSTemplatePicEntity>>>(json, setting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", urlApi, json));
            }
            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return result.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(result.Code, result.Message);
            }
        }

        /// <summary>
        /// 获取门店双屏广告文件
        /// </summary>
        public SyncListResponse<DoubleScreenFileEntity> GetDoubleScreenFileEntity(int flowId, string branchId)
        {
            string baseAddress = ClientGlobal.BaseAddress;
            // Two parameters, signed in the order flowId then branchId; for flowId 3 and branchId
            // "B01" the signed text is "flowId=3&branchId=B01". A null branchId formats as empty,
            // giving "branchId=" in both the signed text and the URL.
            string sign = SignHelper.Sign(string.Format("flowId={0}&branchId={1}", flowId, branchId));
            // The query repeats the two pairs in the signed order, then appends sign as {3}.
            string urlApi = string.Format("{0}/posapi/Retail/GetDoubleScreenFileEntity?flowId={1}&branchId={2}&sign={3}", baseAddress, flowId, branchId, sign);
            string json = HttpUtility.Get(urlApi, 30000);
            ApiResponse<SyncListResponse<DoubleScreenFileEntity>> result = null;
            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Decimal;
                // Data is a SyncListResponse of DoubleScreenFileEntity, read with the same null
                // and float settings as the other GET calls.
                result = JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<DoubleScreenFileEntity>>>(json, setting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", urlApi, json));
            }
            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return result.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(result.Code, result.Message);
            }
        }

        #endregion

        /// <summary>
        /// 获取单据号
        /// </summary>
        public string GetSheetIdService(string key)
        {
            string baseAddress = ClientGlobal.BaseAddress;
            // Signs "key=" followed by the argument; with key "abc" that is "key=abc", and a null
            // key gives "key=".
            string sign = SignHelper.Sign(string.Format("key={0}", key));
            string urlApi = string.Format("{0}/posapi/Retail/GetSheetIdService?key={1}&sign={2}", baseAddress, key, sign);
            string json = HttpUtility.Get(urlApi, 30000);
            ApiResponse<string> result = null;
            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Decimal;
                // The envelope's Data is a plain string here, so no nested object is built.
                result = JsonConvert.DeserializeObject<ApiResponse<string>>(json, setting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", urlApi, json));
            }
            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Returns whatever string the server put in Data; a JSON null leaves it null, and
                // an empty string is returned as is.
                return result.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(result.Code, result.Message);
            }
        }

        /// <summary>
        /// 获取指定零售单的银联刷卡账单
        /// </summary>
        /// <param name="sheetId">零售单号</param>
        /// <returns>银联刷卡账单</returns>
        public List<UnionPayRetailEntryEntity> GetUnionPayRetailEntry(string sheetId)
        {
            string baseAddress = ClientGlobal.BaseAddress;
            // Only sheetId is signed; sheetId "R001" gives "sheetId=R001".
            string sign = SignHelper.Sign(string.Format("sheetId={0}", sheetId));
            string urlApi = string.Format("{0}/posapi/Retail/GetUnionPayRetailEntry?sheetId={1}&sign={2}", baseAddress, sheetId, sign);
            string json = HttpUtility.Get(urlApi, 30000);
            ApiResponse<List<UnionPayRetailEntryEntity>> result = null;
            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Decimal;
                // Each JSON array element becomes one UnionPayRetailEntryEntity; an empty array
                // yields an empty list, while a null Data leaves the result null.
                result = JsonConvert.DeserializeObject<ApiResponse<List<UnionPayRetailEntryEntity>>>(json, setting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", urlApi, json));
            }
            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return result.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(result.Code, result.Message);
            }
        }

        /// <summary>
        /// 获取指定日期交班的所有零售单的银联刷卡账单
        /// </summary>
        /// <param name="date">交班日期</param>
        /// <returns>银联刷卡账单</returns>
        public DataTable GetPayInfoByDate(string date)
        {
            string baseAddress = ClientGlobal.BaseAddress;
            // date is sent as the caller's text without parsing, so the signed text and the query
            // hold the same characters in whatever format the caller chose.
            string sign = SignHelper.Sign(string.Format("date={0}", date));
            string urlApi = string.Format("{0}/posapi/Retail/GetPayInfoByDate?date={1}&sign={2}", baseAddress, date, sign);
            string json = HttpUtility.Get(urlApi, 30000);
            ApiResponse<DataTable> result = null;
            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Decimal;
                // The DataTable is built by Newtonsoft's table converter from a JSON array of row
                // objects, with column types taken from the values read; the decimal setting makes
                // fractional columns decimal.
                result = JsonConvert.DeserializeObject<ApiResponse<DataTable>>(json, setting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", urlApi, json));
            }
            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return result.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(result.Code, result.Message);
            }
        }

        /// <summary>
        /// 添加零售单
        /// </summary>
        public List<RetailEntity> InsertRetailEntity(InsertRetailEntityRequest request)
        {
            // POST endpoints carry no query string and no sign; the whole request travels in the
            // body.
            string urlApi = ClientGlobal.BaseAddress + "/posapi/Retail/InsertRetailEntity";
            // Serialized with default settings, so null members are written out as null and
            // property names follow the request class.
            string json = JsonConvert.SerializeObject(request);
            // Sends the JSON body with the same 30000 timeout argument as the GET calls; the reply
            // is read as text first.
            string result = HttpUtility.Post(urlApi, json, 30000);
            ApiResponse<List<RetailEntity>> apiResponse = null;
            try
            {
                // Parsed without the settings the GET methods use, so JSON nulls are assigned and
                // fractional numbers become double where the target type does not fix it.
                apiResponse = JsonConvert.DeserializeObject<ApiResponse<List<RetailEntity>>>(result);
            }
            catch
            {
                // The message holds the endpoint and the raw reply; the request body is not
                // included.
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", urlApi, result));
            }
            if (apiResponse.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Returns the list of RetailEntity the server sent back in Data.
                return apiResponse.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(apiResponse.Code, apiResponse.Message);
            }
        }

        /// <summary>
        /// 获取退货单信息
        /// </summary>
        /// <param name="sheetId">退货单号</param>
        public DataTable GetReturnMoneyById(string sheetId, string branchs)
        {
            string baseAddress = ClientGlobal.BaseAddress;
            // Signs sheetId then branchs, spelled exactly as in the query; for sheetId "T1" and
            // branchs "B1" the signed text is "sheetId=T1&branchs=B1".
            string sign = SignHelper.Sign(string.Format("sheetId={0}&branchs={1}", sheetId, branchs));
            string urlApi = string.Format("{0}/posapi/Retail/GetReturnMoneyById?sheetId={1}&branchs={2}&sign={3}", baseAddress, sheetId, branchs, sign);
            string json = HttpUtility.Get(urlApi, 30000);
            ApiResponse<DataTable> result = null;
            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Decimal;
                // The result is an untyped DataTable, so callers read its columns by the names the
                // server uses.
                result = JsonConvert.DeserializeObject<ApiResponse<DataTable>>(json, setting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", urlApi, json));
            }
            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return result.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(result.Code, result.Message);
            }
        }

        /// <summary>
        /// 获取退款列表信息
        /// </summary>
        public DataTable GetRetailIndentEntityById(string sheetId, string branchs)
        {
            string baseAddress = ClientGlobal.BaseAddress;
            // Same two-key signature as GetReturnMoneyById; only the endpoint differs, so a change
            // to a key here must be mirrored in the URL line below.
            string sign = SignHelper.Sign(string.Format("sheetId={0}&branchs={1}", sheetId, branchs));
            string urlApi = string.Format("{0}/posapi/Retail/GetRetailIndentEntityById?sheetId={1}&branchs={2}&sign={3}", baseAddress, sheetId, branchs, sign);
            string json = HttpUtility.Get(urlApi, 30000);
            ApiResponse<DataTable> result = null;
            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Decimal;
                result = JsonConvert.DeserializeObject<ApiResponse<DataTable>>(json, setting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", urlApi, json));
            }
            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Returns the table as parsed, or null if the server sent a null Data.
                return result.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(result.Code, result.Message);
            }
        }

        /// <summary>
        /// 获取退货列表信息
        /// </summary>
        public DataTable GetDeliveryNoteEntryById(string sheetId, string branchs)
        {
            string baseAddress = ClientGlobal.BaseAddress;
            // A third endpoint sharing the sheetId and branchs pair; the signed text and query
            // keep that order.
            string sign = SignHelper.Sign(string.Format("sheetId={0}&branchs={1}", sheetId, branchs));
            string urlApi = string.Format("{0}/posapi/Retail/GetDeliveryNoteEntryById?sheetId={1}&branchs={2}&sign={3}", baseAddress, sheetId, branchs, sign);
            string json = HttpUtility.Get(urlApi, 30000);
            ApiResponse<DataTable> result = null;
            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Decimal;
                // Parsed into a DataTable with the same decimal handling for fractional values.
                result = JsonConvert.DeserializeObject<ApiResponse<DataTable>>(json, setting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", urlApi, json));
            }
            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return result.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(result.Code, result.Message);
            }
        }

        /// <summary>
        /// 修改未支付退货单状态(0->2)
        /// </summary>
        public bool UpdateStateByReturnId(UpdateStateByReturnIdRequest request)
        {
            string urlApi = ClientGlobal.BaseAddress + "/posapi/Retail/UpdateStateByReturnId";
            // The request object is the only input; its serialized form is not signed.
            string json = JsonConvert.SerializeObject(request);
            string result = HttpUtility.Post(urlApi, json, 30000);
            ApiResponse<bool> apiResponse = null;
            try
            {
                // Data is read as bool with default settings: a missing Data leaves false, while a
                // null Data fails conversion to bool and ends in the parse-error branch.
                apiResponse = JsonConvert.DeserializeObject<ApiResponse<bool>>(result);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", urlApi, result));
            }
            if (apiResponse.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // A false here is a successful call whose answer is false, not an error; only a
                // non-success Code throws.
                return apiResponse.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(apiResponse.Code, apiResponse.Message);
            }
        }

        /// <summary>
        /// 保存外卖自提订单
        /// </summary>
        public string UpdateOnDeliveryStatus(UpdateOnDeliveryStatusRequest request)
        {
            string urlApi = ClientGlobal.BaseAddress + "/posapi/Retail/UpdateOnDeliveryStatus";
            // Serialized with default settings, as in the other POST calls.
            string json = JsonConvert.SerializeObject(request);
            string result = HttpUtility.Post(urlApi, json, 30000);
            ApiResponse<string> apiResponse = null;
            try
            {
                // Data is a string, and with default settings a JSON null assigns null.
                apiResponse = JsonConvert.DeserializeObject<ApiResponse<string>>(result);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", urlApi, result));
            }
            if (apiResponse.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Returns Data unchanged; the string is not checked for content.
                return apiResponse.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(apiResponse.Code, apiResponse.Message);
            }
        }

        /// <summary>
        /// 添加零售单付款信息（提货单）
        /// </summary>
        /// <returns>生成的付款编号</returns>
        public string InsertRetailPayInfoByPick(InsertRetailPayInfoByPickRequest request)
        {
            string urlApi = ClientGlobal.BaseAddress + "/posapi/Retail/InsertRetailPayInfoByPick";
            // Body only, no signature, like the other POST methods.
            string json = JsonConvert.SerializeObject(request);
            string result = HttpUtility.Post(urlApi, json, 30000);
            ApiResponse<string> apiResponse = null;
            try
            {
                // Data is a string; a reply missing Data leaves it null.
                apiResponse = JsonConvert.DeserializeObject<ApiResponse<string>>(result);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", urlApi, result));
            }
            if (apiResponse.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Returns the string from Data without any check that it is non-empty.
                return apiResponse.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(apiResponse.Code, apiResponse.Message);
            }
        }

        /// <summary>
        /// 根据传入的条件检索已做退货的零售单头
        /// </summary>
        public DataTable SearchReturnRetail(string retailId, string storageId, bool isOnline)
        {
            string baseAddress = ClientGlobal.BaseAddress;
            // isOnline is a bool, which string.Format renders as True or False; with retailId
            // "R1", storageId "S1" and isOnline true the signed text is
            // "retailId=R1&storageId=S1&isOnline=True", and the query carries the same text.
            string sign = SignHelper.Sign(string.Format("retailId={0}&storageId={1}&isOnline={2}", retailId, storageId, isOnline));
            string urlApi = string.Format("{0}/posapi/Retail/SearchReturnRetail?retailId={1}&storageId={2}&isOnline={3}&sign={4}", baseAddress, retailId, storageId, isOnline, sign);
            string json = HttpUtility.Get(urlApi, 30000);
            ApiResponse<DataTable> result = null;
            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Decimal;
                // Returns the matching rows as a DataTable.
                result = JsonConvert.DeserializeObject<ApiResponse<DataTable>>(json, setting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", urlApi, json));
            }
            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return result.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(result.Code, result.Message);
            }
        }

        /// <summary>
        /// 获取零售单对应的所有付款方式信息（退货零售单）
        /// </summary>
        /// <param name="id">退货单Id</param>
        public List<RetailPayEntity> GetReturnPayListById(string id)
        {
            string baseAddress = ClientGlobal.BaseAddress;
            // Signs the single key id; the key is "id", not "sheetId", and must match the query
            // key below.
            string sign = SignHelper.Sign(string.Format("id={0}", id));
            string urlApi = string.Format("{0}/posapi/Retail/GetReturnPayListById?id={1}&sign={2}", baseAddress, id, sign);
            string json = HttpUtility.Get(urlApi, 30000);
            ApiResponse<List<RetailPayEntity>> result = null;
            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Decimal;
                // Each JSON array element becomes one RetailPayEntity.
                result = JsonConvert.DeserializeObject<ApiResponse<List<RetailPayEntity>>>(json, setting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", urlApi, json));
            }
            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return result.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(result.Code, result.Message);
            }
        }

        /// <summary>
        /// Fetches payment rows for one sheet as RetailPayEntity objects, keyed by sheetId rather
        /// than by id as in GetReturnPayListById.
        /// </summary>
        public List<RetailPayEntity> GetRetailPayById(string sheetId)
        {
            string baseAddress = ClientGlobal.BaseAddress;
            // Signed text is "sheetId=" followed by the argument.
            string sign = SignHelper.Sign(string.Format("sheetId={0}", sheetId));
            string urlApi = string.Format("{0}/posapi/Retail/GetRetailPayById?sheetId={1}&sign={2}", baseAddress, sheetId, sign);
            string json = HttpUtility.Get(urlApi, 30000);
            ApiResponse<List<RetailPayEntity>> result = null;
            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Decimal;
                // Same list shape as GetReturnPayListById, parsed with ignored nulls and decimal
                // floats.
                result = JsonConvert.DeserializeObject<ApiResponse<List<RetailPayEntity>>>(json, setting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", urlApi, json));
            }
            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return result.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(result.Code, result.Message);
            }
        }

        /// <summary>
        /// 获取零售单对应的所有付款方式信息
        /// </summary>
        /// <param name="retailId">零售单Id</param>
        public DataTable GetRetailPayListById(string retailId, string BranchId)
        {
            string baseAddress = ClientGlobal.BaseAddress;
            // The key BranchId starts with a capital letter in both the signed text and the query;
            // for retailId "R1" and BranchId "B1" the signed text is "retailId=R1&BranchId=B1".
            string sign = SignHelper.Sign(string.Format("retailId={0}&BranchId={1}", retailId, BranchId));
            string urlApi = string.Format("{0}/posapi/Retail/GetRetailPayListById?retailId={1}&BranchId={2}&sign={3}", baseAddress, retailId, BranchId, sign);
            string json = HttpUtility.Get(urlApi, 30000);
            ApiResponse<DataTable> result = null;
            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Decimal;
                // Unlike GetRetailPayById, this returns an untyped DataTable.
                result = JsonConvert.DeserializeObject<ApiResponse<DataTable>>(json, setting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", urlApi, json));
            }
            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return result.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(result.Code, result.Message);
            }
        }

        /// <summary>
        /// 根据传入的单据号，获取单据打印数据信息
        /// </summary>
        /// <param name="sheetId">单据Id</param>
        /// <param name="OperId">操作人ID</param>
        /// <param name="sheetType">销售类型</param>
        /// <param name="startTiime">查询起始日期</param>
        /// <param name="endTime">查询结束日期</param>
        public DataTable RePrintSheet(string sheetId, string OperId, string sheetType, string startTiime, string endTime, bool IsHasReturnRetail,
          string payTypeFlag = "", string branchId = "", string posId = "")
        {
            string baseAddress = ClientGlobal.BaseAddress;
            // Signs all nine parameters in declaration order, including the optional ones; left at
            // their defaults they still appear as empty pairs, so a call with only the required
            // arguments ends the signed text with "&payTypeFlag=&branchId=&posId=".
            // IsHasReturnRetail renders as True or False.
            string sign = SignHelper.Sign(string.Format("sheetId={0}&OperId={1}&sheetType={2}&startTiime={3}&endTime={4}&IsHasReturnRetail={5}&payTypeFlag={6}&branchId={7}&posId={8}", sheetId, OperId, sheetType, startTiime, endTime, IsHasReturnRetail, payTypeFlag, branchId, posId));
            // The query repeats the nine pairs with the same key spellings, startTiime included;
            // indexes shift by one because {0} is the base address, and sign is {10}.
            string urlApi = string.Format("{0}/posapi/Retail/RePrintSheet?sheetId={1}&OperId={2}&sheetType={3}&startTiime={4}&endTime={5}&IsHasReturnRetail={6}&payTypeFlag={7}&branchId={8}&posId={9}&sign={10}", baseAddress, sheetId, OperId, sheetType, startTiime, endTime, IsHasReturnRetail, payTypeFlag, branchId, posId, sign);
            string json = HttpUtility.Get(urlApi, 30000);
            ApiResponse<DataTable> result = null;
            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Decimal;
                // The print data comes back as one DataTable.
                result = JsonConvert.DeserializeObject<ApiResponse<DataTable>>(json, setting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", urlApi, json));
            }
            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return result.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(result.Code, result.Message);
            }
        }

        /// <summary>
        /// 根据零售单获取零售头档、尾档和明细档
        /// </summary>
        public DataSet GetRetailAndItemTableBySheet(string sheetId, string SheetType)
        {
            string baseAddress = ClientGlobal.BaseAddress;
            // The key SheetType is capitalised, unlike sheetId; both spellings are part of the
            // signed text and must stay as they are.
            string sign = SignHelper.Sign(string.Format("sheetId={0}&SheetType={1}", sheetId, SheetType));
            string urlApi = string.Format("{0}/posapi/Retail/GetRetailAndItemTableBySheet?sheetId={1}&SheetType={2}&sign={3}", baseAddress, sheetId, SheetType, sign);
            string json = HttpUtility.Get(urlApi, 30000);
            ApiResponse<DataSet> result = null;
            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Decimal;
                // Data is a DataSet, so the JSON object is read as named tables, each property
                // becoming a DataTable.
                result = JsonConvert.DeserializeObject<ApiResponse<DataSet>>(json, setting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", urlApi, json));
            }
            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Callers pick tables from the returned DataSet by the names the server used.
                return result.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(result.Code, result.Message);
            }
        }

        /// <summary>
        /// 获取零售单对应的所有付款方式信息
        /// </summary>
        /// <param name="sheetId">零售单Id</param>
        public DataTable GetRetailPayList(string sheetId)
        {
            string baseAddress = ClientGlobal.BaseAddress;
            // Same sheetId-only signature as GetRetailPayById, but the result is a DataTable.
            string sign = SignHelper.Sign(string.Format("sheetId={0}", sheetId));
            string urlApi = string.Format("{0}/posapi/Retail/GetRetailPayList?sheetId={1}&sign={2}", baseAddress, sheetId, sign);
            string json = HttpUtility.Get(urlApi, 30000);
            ApiResponse<DataTable> result = null;
            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Decimal;
                // Parsed as a DataTable with fractional columns read as decimal.
                result = JsonConvert.DeserializeObject<ApiResponse<DataTable>>(json, setting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", urlApi, json));
            }
            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return result.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(result.Code, result.Message);
            }
        }

        /// <summary>
        /// 判断单据号是否已经存在
        /// </summary>
        /// <param name="sheetId">单据号</param>
        /// <returns>若存在则返回原来的单据号，否则返回空字符串</returns>
        public string IsExistRetailId(string sheetId, double Amount, string VipId)
        {
            string baseAddress = ClientGlobal.BaseAddress;
            // Amount is a double formatted by string.Format under the current culture; the same
            // call formats it for the URL, so for 12.5 both hold "Amount=12.5".
            string sign = SignHelper.Sign(string.Format("sheetId={0}&Amount={1}&VipId={2}", sheetId, Amount, VipId));
            string urlApi = string.Format("{0}/posapi/Retail/IsExistRetailId?sheetId={1}&Amount={2}&VipId={3}&sign={4}", baseAddress, sheetId, Amount, VipId, sign);
            string json = HttpUtility.Get(urlApi, 30000);
            ApiResponse<string> result = null;
            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Decimal;
                result = JsonConvert.DeserializeObject<ApiResponse<string>>(json, setting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", urlApi, json));
            }
            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Callers tell the two outcomes apart only by the string content; a JSON null Data
                // also comes back as null.
                return result.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(result.Code, result.Message);
            }
        }

        /// <summary>
        /// 获取支付宝/微信支付账单
        /// </summary>
        /// <param name="sheetId">单据号</param>
        /// <param name="payType">支付方式</param>
        /// <returns>支付账单</returns>
        public List<ZFBRetailEntryEntity> GetZFBRetailEntry(string sheetId, string payType)
        {
            string baseAddress = ClientGlobal.BaseAddress;
            // Signs sheetId then payType; payType passes through as text, so the value must be one
            // the server recognises.
            string sign = SignHelper.Sign(string.Format("sheetId={0}&payType={1}", sheetId, payType));
            string urlApi = string.Format("{0}/posapi/Retail/GetZFBRetailEntry?sheetId={1}&payType={2}&sign={3}", baseAddress, sheetId, payType, sign);
            string json = HttpUtility.Get(urlApi, 30000);
            ApiResponse<List<ZFBRetailEntryEntity>> result = null;
            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Decimal;
                // Each array element becomes one ZFBRetailEntryEntity; an empty array gives an
                // empty list.
                result = JsonConvert.DeserializeObject<ApiResponse<List<ZFBRetailEntryEntity>>>(json, setting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", urlApi, json));
            }
            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return result.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(result.Code, result.Message);
            }
        }

        /// <summary>
        /// 获取零售单对应的所有付款方式信息
        /// </summary>
        /// <param name="id">零售单Id</param>
        public List<RetailPayEntity> GetTkRetailPayListById(string id)
        {
            string baseAddress = ClientGlobal.BaseAddress;
            // Uses the key id, like GetReturnPayListById, but calls the GetTkRetailPayListById
            // endpoint; both return RetailPayEntity lists.
            string sign = SignHelper.Sign(string.Format("id={0}", id));
            string urlApi = string.Format("{0}/posapi/Retail/GetTkRetailPayListById?id={1}&sign={2}", baseAddress, id, sign);
            string json = HttpUtility.Get(urlApi, 30000);
            ApiResponse<List<RetailPayEntity>> result = null;
            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Decimal;
                // Same list parsing as the other RetailPayEntity getters.
                result = JsonConvert.DeserializeObject<ApiResponse<List<RetailPayEntity>>>(json, setting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", urlApi, json));
            }
            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return result.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(result.Code, result.Message);
            }
        }

        /// <summary>
        /// 获取零售单
        /// </summary>
        public RetailEntity GetRetailEntityById(string id)
        {
            string baseAddress = ClientGlobal.BaseAddress;
            // Signs "id=" followed by the argument.
            string sign = SignHelper.Sign(string.Format("id={0}", id));
            string urlApi = string.Format("{0}/posapi/Retail/GetRetailEntityById?id={1}&sign={2}", baseAddress, id, sign);
            string json = HttpUtility.Get(urlApi, 30000);
            ApiResponse<RetailEntity> result = null;
            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Decimal;
                // Data is a single RetailEntity object rather than a list; a JSON null leaves the
                // result null.
                result = JsonConvert.DeserializeObject<ApiResponse<RetailEntity>>(json, setting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", urlApi, json));
            }
            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return result.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(result.Code, result.Message);
            }
        }

        /// <summary>
        /// 插入支付信息时 插入单据其他金额表的数据
        /// </summary>
        public List<PayAndCheckAccountFlowEntity> InsertPayAndCheckAccountFlowByPos(InsertPayAndCheckAccountFlowByPosRequest request)
        {
            string urlApi = ClientGlobal.BaseAddress + "/posapi/Retail/InsertPayAndCheckAccountFlowByPos";
            // Body only, no sign, as with InsertRetailEntity.
            string json = JsonConvert.SerializeObject(request);
            string result = HttpUtility.Post(urlApi, json, 30000);
            ApiResponse<List<PayAndCheckAccountFlowEntity>> apiResponse = null;
            try
            {
                // Parsed with default settings into a list of PayAndCheckAccountFlowEntity.
                apiResponse = JsonConvert.DeserializeObject<ApiResponse<List<PayAndCheckAccountFlowEntity>>>(result);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", urlApi, result));
            }
            if (apiResponse.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Returns the list from Data, which may be null if the server sent null.
                return apiResponse.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(apiResponse.Code, apiResponse.Message);
            }
        }

        /// <summary>
        /// 获取日结状态(日结1 交班0)
        /// </summary>
        public bool GetCheckAccountFlag(string branchId, string operId, string datetime)
        {
            string baseAddress = ClientGlobal.BaseAddress;
            // Three keys signed in order branchId, operId, datetime; datetime is caller text
            // passed through unchanged.
            string sign = SignHelper.Sign(string.Format("branchId={0}&operId={1}&datetime={2}", branchId, operId, datetime));
            string urlApi = string.Format("{0}/posapi/Retail/GetCheckAccountFlag?branchId={1}&operId={2}&datetime={3}&sign={4}", baseAddress, branchId, operId, datetime, sign);
            string json = HttpUtility.Get(urlApi, 30000);
            ApiResponse<bool> result = null;
            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Decimal;
                // Because nulls are ignored here, a null Data leaves the bool at false instead of
                // failing, unlike the POST methods that use default settings.
                result = JsonConvert.DeserializeObject<ApiResponse<bool>>(json, setting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", urlApi, json));
            }
            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return result.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(result.Code, result.Message);
            }
        }

        #region 便民服务相关

        /// <summary>
        /// 获取便民服务缴费类单据ID
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="type">类型 (QT 便民服务缴费单) (QTZF 便民服务抹账单)</param>
        /// <returns>便民服务缴费类单据ID</returns>
        public string GetServiceItemsSheetId(string key, string type)
        {
            string baseAddress = ClientGlobal.BaseAddress;
            // Signs key then type; with key "k" and type "QT" the signed text is "key=k&type=QT".
            string sign = SignHelper.Sign(string.Format("key={0}&type={1}", key, type));
            string urlApi = string.Format("{0}/posapi/Retail/GetServiceItemsSheetId?key={1}&type={2}&sign={3}", baseAddress, key, type, sign);
            string json = HttpUtility.Get(urlApi, 30000);
            ApiResponse<string> result = null;
            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Decimal;
                // Data is a plain string.
                result = JsonConvert.DeserializeObject<ApiResponse<string>>(json, setting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", urlApi, json));
            }
            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Returns the id string from Data as given.
                return result.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(result.Code, result.Message);
            }
        }

        /// <summary>
        /// 保存便民服务缴费信息
        /// </summary>
        /// <param name="request">服务实体</param>
        /// <returns>成功返回True 失败返回 False</returns>
        public bool SaveConvenienceServices(ConvenienceServicesEntity request)
        {
            string urlApi = ClientGlobal.BaseAddress + "/posapi/Retail/SaveConvenienceServices";
            // The entity itself is the request body; nothing is signed.
            string json = JsonConvert.SerializeObject(request);
            string result = HttpUtility.Post(urlApi, json, 30000);
            ApiResponse<bool> apiResponse = null;
            try
            {
                // Same bool handling as UpdateStateByReturnId: a missing Data reads as false, and
                // a null one fails conversion.
                apiResponse = JsonConvert.DeserializeObject<ApiResponse<bool>>(result);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", urlApi, result));
            }
            if (apiResponse.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // A false Data still returns normally; only a non-success Code throws.
                return apiResponse.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(apiResponse.Code, apiResponse.Message);
            }
        }

        /// <summary>
        /// 获取门店便民服务流水记录
        /// </summary>
        /// <param name="branchId">门店编号</param>
        /// <param name="operId">收银员编号</param>
        /// <param name="beginDate">查询起始日期</param>
        /// <param name="endDate">查询结束日期</param>
        /// <param name="filter">过滤语句</param>
        /// <returns>水电煤流水记录</returns>
        public DataTable GetBranchConvenceServiceList(string branchId, string operId, string beginDate, string endDate, string filter)
        {
            string baseAddress = ClientGlobal.BaseAddress;
            // filter is signed as raw text and sent URL-encoded, so characters such as "&" or "="
            // inside it do not change how the query splits.
            string sign = SignHelper.Sign(string.Format("branchId={0}&operId={1}&beginDate={2}&endDate={3}&filter={4}", branchId, operId, beginDate, endDate, filter));
            // A null filter is signed as "filter=" because string.Format renders null as empty,
            // and the URL sends the escaped form of "", so null and empty filters produce the same
            // request. The other parameters are inserted as given.
            string urlApi = string.Format("{0}/posapi/Retail/GetBranchConvenceServiceList?branchId={1}&operId={2}&beginDate={3}&endDate={4}&filter={5}&sign={6}", baseAddress, branchId, operId, beginDate, endDate, Uri.EscapeDataString(filter ?? ""), sign);
            string json = HttpUtility.Get(urlApi, 30000);
            ApiResponse<DataTable> result = null;
            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Decimal;
                // Rows come back as a DataTable.
                result = JsonConvert.DeserializeObject<ApiResponse<DataTable>>(json, setting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", urlApi, json));
            }
            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return result.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(result.Code, result.Message);
            }
        }

        #endregion

        #region 收银单

        /// <summary>
        /// 获取班组长日结信息（多班组需求）
        /// </summary>
        /// <param name="operId">班组长编号</param>
        /// <param name="dutyTime">交班时间</param>
        /// <param name="branchId">门店编号</param>
        /// <param name="isDaySum">是否日结信息</param>
        /// <returns>班组长日结信息</returns>
        public DataTable GetCashierDaysumDate(string operId, string dutyTime, string branchId, bool isDaySum = false, string posId = "")
        {
            string baseAddress = ClientGlobal.BaseAddress;
            // The optional isDaySum and posId are signed and sent on each call; with their
            // defaults the tail of the signed text is "isDaySum=False&posId=".
            string sign = SignHelper.Sign(string.Format("operId={0}&dutyTime={1}&branchId={2}&isDaySum={3}&posId={4}", operId, dutyTime, branchId, isDaySum, posId));
            string urlApi = string.Format("{0}/posapi/Retail/GetCashierDaysumDate?operId={1}&dutyTime={2}&branchId={3}&isDaySum={4}&posId={5}&sign={6}", baseAddress, operId, dutyTime, branchId, isDaySum, posId, sign);
            string json = HttpUtility.Get(urlApi, 30000);
            ApiResponse<DataTable> result = null;
            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Decimal;
                // Returns the summary rows as a DataTable.
                result = JsonConvert.DeserializeObject<ApiResponse<DataTable>>(json, setting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", urlApi, json));
            }
            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return result.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(result.Code, result.Message);
            }
        }

        /// <summary>
        /// 获得交班汇总
        /// </summary>
        /// <param name="operId">当前操作员ID</param>
        /// <param name="beginDate">开始时间</param>
        /// <param name="endDate">结束时间</param>
        /// <param name="branchId">门店ID</param>
        /// <param name="posId">posID</param>
        public DataTable GetCashierDaysum(string operId, string beginDate, string endDate, string branchId, string posId)
        {
            string baseAddress = ClientGlobal.BaseAddress;
            // Five keys in order operId, beginDate, endDate, branchId, posId; the dates are caller
            // text passed through unchanged.
            string sign = SignHelper.Sign(string.Format("operId={0}&beginDate={1}&endDate={2}&branchId={3}&posId={4}", operId, beginDate, endDate, branchId, posId));
            string urlApi = string.Format("{0}/posapi/Retail/GetCashierDaysum?operId={1}&beginDate={2}&endDate={3}&branchId={4}&posId={5}&sign={6}", baseAddress, operId, beginDate, endDate, branchId, posId, sign);
            string json = HttpUtility.Get(urlApi, 30000);
            ApiResponse<DataTable> result = null;
            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Decimal;
                // Parsed as a DataTable with decimal fractional values.
                result = JsonConvert.DeserializeObject<ApiResponse<DataTable>>(json, setting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", urlApi, json));
            }
            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return result.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(result.Code, result.Message);
            }
        }

        /// <summary>
        /// 按商品分类 获取商品销售情况
        /// </summary>
        /// <param name="operId">当前操作人ID</param>
        /// <param name="CashierId">营业员ID</param>
        /// <param name="beginDate">开始时间</param>
        /// <param name="endDate">结束时间</param>
        /// <param name="branchId">门店ID</param>
        /// <param name="itemId">商品id</param>
        /// <param name="assistantId">商品属性</param>
        /// <param name="posId">收银机号</param>
        /// <returns>商品销售情况(已经分页)</returns>
        public DataTable GetSaleDetail(string operId, string CashierId, string beginDate, string endDate, string branchId, string itemId, string assistantId, string posId)
        {
            string baseAddress = ClientGlobal.BaseAddress;
            // Eight keys signed in declaration order, with CashierId capitalised in both places;
            // empty arguments still appear as empty pairs such as "itemId=".
            string sign = SignHelper.Sign(string.Format("operId={0}&CashierId={1}&beginDate={2}&endDate={3}&branchId={4}&itemId={5}&assistantId={6}&posId={7}", operId, CashierId, beginDate, endDate, branchId, itemId, assistantId, posId));
            // Placeholders run from {1} to {8} for the parameters and {9} for sign.
            string urlApi = string.Format("{0}/posapi/Retail/GetSaleDetail?operId={1}&CashierId={2}&beginDate={3}&endDate={4}&branchId={5}&itemId={6}&assistantId={7}&posId={8}&sign={9}", baseAddress, operId, CashierId, beginDate, endDate, branchId, itemId, assistantId, posId, sign);
            string json = HttpUtility.Get(urlApi, 30000);
            ApiResponse<DataTable> result = null;
            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Decimal;
                // Rows come back as one DataTable.
                result = JsonConvert.DeserializeObject<ApiResponse<DataTable>>(json, setting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", urlApi, json));
            }
            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return result.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(result.Code, result.Message);
            }
        }

        /// <summary>
        /// 获得销售数量合计和销售金额合计(带分页)
        /// </summary>
        /// <param name="operId">当前操作员ID</param>
        /// <param name="beginDate">开始时间</param>
        /// <param name="endDate">结束时间</param>
        /// <param name="branchId">门店ID</param>
        public DataTable GetSaleSum(string operId, string beginDate, string endDate, string branchId)
        {
            string baseAddress = ClientGlobal.BaseAddress;
            // Four keys, in the same order as the parameters.
            string sign = SignHelper.Sign(string.Format("operId={0}&beginDate={1}&endDate={2}&branchId={3}", operId, beginDate, endDate, branchId));
            string urlApi = string.Format("{0}/posapi/Retail/GetSaleSum?operId={1}&beginDate={2}&endDate={3}&branchId={4}&sign={5}", baseAddress, operId, beginDate, endDate, branchId, sign);
            string json = HttpUtility.Get(urlApi, 30000);
            ApiResponse<DataTable> result = null;
            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Decimal;
                // Sum rows come back as a DataTable.
                result = JsonConvert.DeserializeObject<ApiResponse<DataTable>>(json, setting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", urlApi, json));
            }
            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return result.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(result.Code, result.Message);
            }
        }

        /// <summary>
        /// 根据传入的门店收银机操作员交班时间 获得当前交班时间最后一笔交班信息
        /// </summary>
        /// <param name="operId">操作员Id</param>
        /// <param name="dutyTime">交班时间</param>
        /// <param name="branchId">门店Id</param>
        public DataSet GetUserClassInfo(string branchId, string storageId, string dutyTime, string operId)
        {
            string baseAddress = ClientGlobal.BaseAddress;
            // Key order follows the method's parameter order: branchId, storageId, dutyTime,
            // operId.
            string sign = SignHelper.Sign(string.Format("branchId={0}&storageId={1}&dutyTime={2}&operId={3}", branchId, storageId, dutyTime, operId));
            string urlApi = string.Format("{0}/posapi/Retail/GetUserClassInfo?branchId={1}&storageId={2}&dutyTime={3}&operId={4}&sign={5}", baseAddress, branchId, storageId, dutyTime, operId, sign);
            string json = HttpUtility.Get(urlApi, 30000);
            ApiResponse<DataSet> result = null;
            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Decimal;
                // Data is a DataSet read as named tables, like GetRetailAndItemTableBySheet.
                result = JsonConvert.DeserializeObject<ApiResponse<DataSet>>(json, setting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", urlApi, json));
            }
            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return result.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(result.Code, result.Message);
            }
        }

        #endregion

        #region 获取同步礼品数据

        /// <summary>
        /// 获取礼品资料
        /// </summary>
        public SyncListResponse<PrizeItemEntity> GetPrizeItemEntityList(int flowId)
        {
            string baseAddress = ClientGlobal.BaseAddress;
            // flowId-only signature shared with the other SyncListResponse getters.
            string sign = SignHelper.Sign(string.Format("flowId={0}", flowId));
            string urlApi = string.Format("{0}/posapi/Retail/GetPrizeItemEntityList?flowId={1}&sign={2}", baseAddress, flowId, sign);
            string json = HttpUtility.Get(urlApi, 30000);
            ApiResponse<SyncListResponse<PrizeItemEntity>> result = null;
            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Decimal;
                // Data is a SyncListResponse of PrizeItemEntity.
                result = JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<PrizeItemEntity>>>(json, setting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", urlApi, json));
            }
            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return result.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(result.Code, result.Message);
            }
        }

        #endregion

        #region 获取同步便民服务数据

        /// <summary>
        /// 获取便民服务列表
        /// </summary>
        public SyncListResponse<ServiceItemsEntity> GetServiceItemsEntityList(int flowId)
        {
            string baseAddress = ClientGlobal.BaseAddress;
            // Signs "flowId=" plus the number, as in the other sync getters.
            string sign = SignHelper.Sign(string.Format("flowId={0}", flowId));
            string urlApi = string.Format("{0}/posapi/Retail/GetServiceItemsEntityList?flowId={1}&sign={2}", baseAddress, flowId, sign);
            string json = HttpUtility.Get(urlApi, 30000);
            ApiResponse<SyncListResponse<ServiceItemsEntity>> result = null;
            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Decimal;
                // Data is a SyncListResponse of ServiceItemsEntity.
                result = JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<ServiceItemsEntity>>>(json, setting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", urlApi, json));
            }
            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return result.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(result.Code, result.Message);
            }
        }

        #endregion

        #region 打印参数设置同步

        /// <summary>
        /// 小票打印模板
        /// </summary>
        public SyncListResponse<InvoicePrintTemplateEntity> GetInvoicePrintTemplateEntityList(int flowId)
        {
            string baseAddress = ClientGlobal.BaseAddress;
            // Same flowId-only signature as the other sync calls.
            string sign = SignHelper.Sign(string.Format("flowId={0}", flowId));
            string urlApi = string.Format("{0}/posapi/Retail/GetInvoicePrintTemplateEntityList?flowId={1}&sign={2}", baseAddress, flowId, sign);
            string json = HttpUtility.Get(urlApi, 30000);
            ApiResponse<SyncListResponse<InvoicePrintTemplateEntity>> result = null;
            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Decimal;
                // Data is a SyncListResponse of InvoicePrintTemplateEntity.
                result = JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<InvoicePrintTemplateEntity>>>(json, setting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", urlApi, json));
            }
            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return result.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(result.Code, result.Message);
            }
        }

        #endregion

        #region 店长日志

        /// <summary>
        /// 获取店长日志列表
        /// </summary>
        /// <param name="operId">班组长编号</param>
        /// <param name="branchId">门店编号</param>
        /// <param name="logType">日志类型</param>
        public DataTable GetManagerLogList(string operId, string branchId, string ItemClsId, string dutyDate, string logType)
        {
            string baseAddress = ClientGlobal.BaseAddress;
            // Five keys in order operId, branchId, ItemClsId, dutyDate, logType; ItemClsId keeps
            // its capitals in both places.
            string sign = SignHelper.Sign(string.Format("operId={0}&branchId={1}&ItemClsId={2}&dutyDate={3}&logType={4}", operId, branchId, ItemClsId, dutyDate, logType));
            string urlApi = string.Format("{0}/posapi/Retail/GetManagerLogList?operId={1}&branchId={2}&ItemClsId={3}&dutyDate={4}&logType={5}&sign={6}", baseAddress, operId, branchId, ItemClsId, dutyDate, logType, sign);
            string json = HttpUtility.Get(urlApi, 30000);
            ApiResponse<DataTable> result = null;
            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Decimal;
                // Log rows come back as a DataTable.
                result = JsonConvert.DeserializeObject<ApiResponse<DataTable>>(json, setting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", urlApi, json));
            }
            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return result.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(result.Code, result.Message);
            }
        }

        #endregion

        /// <summary>
        /// 上传定金协议
        /// </summary>
        public bool UploadDeposit(DepositEntity request)
        {
            string urlApi = ClientGlobal.BaseAddress + "/posapi/Retail/UploadDeposit";
            // The deposit entity is sent as the body with default serializer settings.
            string json = JsonConvert.SerializeObject(request);
            string result = HttpUtility.Post(urlApi, json, 30000);
            ApiResponse<bool> apiResponse = null;
            try
            {
                // Same bool handling as the other POST calls: a missing Data reads as false.
                apiResponse = JsonConvert.DeserializeObject<ApiResponse<bool>>(result);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", urlApi, result));
            }
            if (apiResponse.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // A false Data returns normally; only a non-success Code throws.
                return apiResponse.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(apiResponse.Code, apiResponse.Message);
            }
        }

        /// <summary>
        /// 获取定金协议清单
        /// </summary>
        public DataTable GetVipDepositFlow(string BranchId, string str, string dtStart, string dtEnd)
        {
            string baseAddress = ClientGlobal.BaseAddress;
            // Keys BranchId, str, dtStart, dtEnd are signed in that order and repeated in the
            // query with the same capitals.
            string sign = SignHelper.Sign(string.Format("BranchId={0}&str={1}&dtStart={2}&dtEnd={3}", BranchId, str, dtStart, dtEnd));
            string urlApi = string.Format("{0}/posapi/Retail/GetVipDepositFlow?BranchId={1}&str={2}&dtStart={3}&dtEnd={4}&sign={5}", baseAddress, BranchId, str, dtStart, dtEnd, sign);
            string json = HttpUtility.Get(urlApi, 30000);
            ApiResponse<DataTable> result = null;
            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Decimal;
                // The deposit rows come back as a DataTable.
                result = JsonConvert.DeserializeObject<ApiResponse<DataTable>>(json, setting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", urlApi, json));
            }
            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return result.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(result.Code, result.Message);
            }
        }

        /// <summary>
        /// 获取定金协议明细
        /// </summary>
        public DataTable GetRetailByDeposit(string SheetId)
        {
            string baseAddress = ClientGlobal.BaseAddress;
            // The key is SheetId with a capital S, unlike the sheetId used elsewhere; the signed
            // text and query must agree on it.
            string sign = SignHelper.Sign(string.Format("SheetId={0}", SheetId));
            string urlApi = string.Format("{0}/posapi/Retail/GetRetailByDeposit?SheetId={1}&sign={2}", baseAddress, SheetId, sign);
            string json = HttpUtility.Get(urlApi, 30000);
            ApiResponse<DataTable> result = null;
            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Decimal;
                // Detail rows come back as a DataTable.
                result = JsonConvert.DeserializeObject<ApiResponse<DataTable>>(json, setting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", urlApi, json));
            }
            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return result.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(result.Code, result.Message);
            }
        }

        /// <summary>
        /// 校验不能收取定金的单品
        /// </summary>
        public bool ValidateUnDepositItem(string SchemeId, string BranchId, string VipId)
        {
            string baseAddress = ClientGlobal.BaseAddress;
            // Three keys: SchemeId, BranchId, VipId, in that order.
            string sign = SignHelper.Sign(string.Format("SchemeId={0}&BranchId={1}&VipId={2}", SchemeId, BranchId, VipId));
            string urlApi = string.Format("{0}/posapi/Retail/ValidateUnDepositItem?SchemeId={1}&BranchId={2}&VipId={3}&sign={4}", baseAddress, SchemeId, BranchId, VipId, sign);
            string json = HttpUtility.Get(urlApi, 30000);
            ApiResponse<bool> result = null;
            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Decimal;
                // With nulls ignored, a null Data leaves the result false rather than failing.
                result = JsonConvert.DeserializeObject<ApiResponse<bool>>(json, setting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", urlApi, json));
            }
            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return result.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(result.Code, result.Message);
            }
        }

        /// <summary>
        /// 计提方案查询
        /// </summary>
        public DataTable GetCommissionPlanByBranchIdAndItemIds(string BranchId, string ItemIds)
        {
            string baseAddress = ClientGlobal.BaseAddress;
            // ItemIds is one string; whatever separator the caller uses is signed and sent as is.
            string sign = SignHelper.Sign(string.Format("BranchId={0}&ItemIds={1}", BranchId, ItemIds));
            string urlApi = string.Format("{0}/posapi/Retail/GetCommissionPlanByBranchIdAndItemIds?BranchId={1}&ItemIds={2}&sign={3}", baseAddress, BranchId, ItemIds, sign);
            string json = HttpUtility.Get(urlApi, 30000);
            ApiResponse<DataTable> result = null;
            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Decimal;
                // Plan rows come back as a DataTable.
                result = JsonConvert.DeserializeObject<ApiResponse<DataTable>>(json, setting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", urlApi, json));
            }
            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return result.Data;
            }
            else
            {
                throw ApiClientTool.ThrowException(result.Code, result.Message);
            }
        }
    }
}

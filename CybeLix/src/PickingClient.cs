/*
 * Calls the backend's /posapi/Picking endpoints used for goods receiving and picking at a store.
 * Six read methods take a flowId and a branchId, sign both after ClientGlobal.AppKey and return a
 * SyncListResponse of the requested entity. SelectBySheetDate is a signed GET keyed by sheetDate
 * alone. The upload and pick-task methods, GetPickTask included, POST their request as JSON
 * without a sign. Every method parses the reply into ApiResponse<T> and returns Data only for
 * OpenApiStateEnum.Success, otherwise throwing the exception ApiClientTool.ThrowException builds;
 * nothing is kept between calls.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace CybeLix
{
    /// <summary>
    /// 验货客户端
    /// </summary>
    public class PickingClient
    {
        /// <summary>
        /// 查询门店待叫货
        /// </summary>
        /// <param name="flowId"></param>
        /// <param name="branchId"></param>
        /// <returns>门店待叫货</returns>
        public SyncListResponse<TareSettingEntity> GetTareSettingEntityList(int flowId, string branchId)
        {
            // BaseAddress is read fresh on each call, so a change to ClientGlobal applies to the
            // next request.
            string domain = ClientGlobal.BaseAddress;

            // The signed text lists flowId before branchId, the same order as the query below:
            // flowId 0, branchId B01 and AppKey K give "KflowId=0&branchId=B01".
            string sign = SignHelper.Sign($"{ClientGlobal.AppKey}flowId={flowId}&branchId={branchId}");

            // branchId goes in unencoded, so the characters sent match the characters signed.
            var url = $"{domain}/posapi/Picking/GetTareSettingEntityList?flowId={flowId}&branchId={branchId}&sign={sign}";
            // The raw body comes back as text; nothing is parsed until the try below.
            var result = HttpUtility.Get(url, 30000);
            ApiResponse<SyncListResponse<TareSettingEntity>> response = null;

            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Double;
                response = JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<TareSettingEntity>>>(result, setting);
            }
            catch
            {
                // A body that is null or not valid JSON for this shape ends here, with the URL and
                // body in the message for diagnosis.
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, result));
            }

            if (response.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // The SyncListResponse is handed back as parsed; if the reply has no data member
                // the caller receives null.
                return response.Data;
            }

            // ThrowException's return value is what gets thrown, which lets the compiler treat the
            // method as ending here on every non-success path.
            throw ApiClientTool.ThrowException(response.Code, response.Message);
        }

        /// <summary>
        /// 查询门店待收货
        /// </summary>
        /// <param name="flowId"></param>
        /// <param name="branchId"></param>
        /// <returns>门店待收货</returns>
        public SyncListResponse<PickingEntity> GetPickingEntityList(int flowId, string branchId)
        {
            string domain = ClientGlobal.BaseAddress;

            // Same flowId-then-branchId signing as GetTareSettingEntityList; only the action name
            // and the entity type change.
            string sign = SignHelper.Sign($"{ClientGlobal.AppKey}flowId={flowId}&branchId={branchId}");

            var url = $"{domain}/posapi/Picking/GetPickingEntityList?flowId={flowId}&branchId={branchId}&sign={sign}";
            var result = HttpUtility.Get(url, 30000);
            ApiResponse<SyncListResponse<PickingEntity>> response = null;

            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Double;
                response = JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<PickingEntity>>>(result, setting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, result));
            }

            if (response.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return response.Data;
            }

            throw ApiClientTool.ThrowException(response.Code, response.Message);
        }

        /// <summary>
        /// 查询拣货品种选项库
        /// </summary>
        /// <param name="flowId"></param>
        /// <param name="branchId"></param>
        /// <returns>拣货品种选项库</returns>
        public SyncListResponse<PickBranchItemEntity> GetPickBranchItemEntityList(int flowId, string branchId)
        {
            string domain = ClientGlobal.BaseAddress;

            // Signed identically to the two methods above; a different flowId changes both the
            // signed text and the query, so the sign is computed fresh per call.
            string sign = SignHelper.Sign($"{ClientGlobal.AppKey}flowId={flowId}&branchId={branchId}");

            var url = $"{domain}/posapi/Picking/GetPickBranchItemEntityList?flowId={flowId}&branchId={branchId}&sign={sign}";
            var result = HttpUtility.Get(url, 30000);
            ApiResponse<SyncListResponse<PickBranchItemEntity>> response = null;

            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Double;
                response = JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<PickBranchItemEntity>>>(result, setting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, result));
            }

            if (response.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return response.Data;
            }

            throw ApiClientTool.ThrowException(response.Code, response.Message);
        }

        /// <summary>
        /// 拣货上传接口
        /// </summary>
        /// <param name="request"></param>
        /// <returns>拣货上传结果</returns>
        public bool UploadPickList(SavePickRequest request)
        {
            string domain = ClientGlobal.BaseAddress;

            var url = $"{domain}/posapi/Picking/UploadPickList";

            // Serialized with Json.NET defaults; the POST sends no sign, so nothing here depends
            // on AppKey.
            var postData = JsonConvert.SerializeObject(request);

            // HttpUtility.Post receives the JSON text as is, and the result is the raw reply body.
            var result = HttpUtility.Post(url, postData, 30000);

            ApiResponse<bool> response = null;

            try
            {
                // Parsed with default settings, so a JSON null here is assigned rather than
                // skipped; the float option the GET methods set matches Json.NET's default anyway.
                response = JsonConvert.DeserializeObject<ApiResponse<bool>>(result);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, result));
            }

            if (response.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // A success code with Data false returns false rather than throwing.
                return response.Data;
            }

            throw ApiClientTool.ThrowException(response.Code, response.Message);
        }

        /// <summary>
        ///拣货数据上传
        /// </summary>
        /// <param name="request"></param>
        /// <returns>拣货上传数据结果</returns>
        public bool UploadPickData(SavePickRequest request)
        {
            string domain = ClientGlobal.BaseAddress;

            // Same SavePickRequest body as UploadPickList; only the action name differs, so the
            // server decides how the two uploads differ.
            var url = $"{domain}/posapi/Picking/UploadPickData";

            var postData = JsonConvert.SerializeObject(request);

            var result = HttpUtility.Post(url, postData, 30000);

            ApiResponse<bool> response = null;

            try
            {
                response = JsonConvert.DeserializeObject<ApiResponse<bool>>(result);
            }
            catch
            {
                // Both upload methods report parse failures with the same message format, so only
                // the URL in the message tells them apart.
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, result));
            }

            if (response.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return response.Data;
            }

            throw ApiClientTool.ThrowException(response.Code, response.Message);

        }

        /// <summary>
        /// 查询配送方式
        /// </summary>
        /// <param name="flowId"></param>
        /// <param name="branchId">门店</param>
        /// <returns>配送方式</returns>
        public SyncListResponse<DeliveryWayEntity> GetDeliveryWayEntityList(int flowId, string branchId)
        {
            string domain = ClientGlobal.BaseAddress;

            // Signed over flowId then branchId like the other sync reads of this class.
            string sign = SignHelper.Sign($"{ClientGlobal.AppKey}flowId={flowId}&branchId={branchId}");

            var url = $"{domain}/posapi/Picking/GetDeliveryWayEntityList?flowId={flowId}&branchId={branchId}&sign={sign}";
            var result = HttpUtility.Get(url, 30000);
            ApiResponse<SyncListResponse<DeliveryWayEntity>> response = null;

            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Double;
                // Each call builds a new JsonSerializerSettings, so no settings object is shared
                // between calls or threads.
                response = JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<DeliveryWayEntity>>>(result, setting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, result));
            }

            if (response.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return response.Data;
            }

            throw ApiClientTool.ThrowException(response.Code, response.Message);
        }

        /// <summary>
        /// 查询品种表中的采购组
        /// </summary>
        /// <param name="flowId"></param>
        /// <param name="branchId">门店</param>
        /// <returns>品种表中的采购组</returns>
        public SyncListResponse<PurchaseGroupEntity> GetPurchaseGroupEntityList(int flowId, string branchId)
        {
            string domain = ClientGlobal.BaseAddress;

            string sign = SignHelper.Sign($"{ClientGlobal.AppKey}flowId={flowId}&branchId={branchId}");

            var url = $"{domain}/posapi/Picking/GetPurchaseGroupEntityList?flowId={flowId}&branchId={branchId}&sign={sign}";
            var result = HttpUtility.Get(url, 30000);
            ApiResponse<SyncListResponse<PurchaseGroupEntity>> response = null;

            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Double;
                // Data is a SyncListResponse<PurchaseGroupEntity>; the ApiResponse wrapper around
                // it supplies Code and Message.
                response = JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<PurchaseGroupEntity>>>(result, setting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, result));
            }

            if (response.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return response.Data;
            }

            throw ApiClientTool.ThrowException(response.Code, response.Message);
        }

        /// <summary>
        /// 查询要货验收明细
        /// </summary>
        /// <param name="flowId"></param>
        /// <param name="branchId">门店编号</param>
        /// <returns>要货验收明细表</returns>
        public SyncListResponse<FreshNeedReceiveItemEntity> GetFreshNeedReceiveItemEntityList(int flowId, string branchId)
        {
            string domain = ClientGlobal.BaseAddress;

            string sign = SignHelper.Sign($"{ClientGlobal.AppKey}flowId={flowId}&branchId={branchId}");

            var url = $"{domain}/posapi/Picking/GetFreshNeedReceiveItemEntityList?flowId={flowId}&branchId={branchId}&sign={sign}";
            var result = HttpUtility.Get(url, 30000);
            ApiResponse<SyncListResponse<FreshNeedReceiveItemEntity>> response = null;

            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Double;
                response = JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<FreshNeedReceiveItemEntity>>>(result, setting);
            }
            catch
            {
                // The message includes the signed URL, so a logged error shows the exact request
                // that produced the body.
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, result));
            }

            if (response.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return response.Data;
            }

            throw ApiClientTool.ThrowException(response.Code, response.Message);
        }

        /// <summary>
        /// 保存要货验收的叫货验收单
        /// </summary>
        /// <param name="request"></param>
        /// <returns>叫货验收单</returns>
        public FreshNeedReceiveItemEntity UploadFreshReceiveList(SaveFreshReceiveRequest request)
        {
            string domain = ClientGlobal.BaseAddress;

            var url = $"{domain}/posapi/Picking/UploadFreshReceiveList";

            var postData = JsonConvert.SerializeObject(request);

            var result = HttpUtility.Post(url, postData, 30000);

            ApiResponse<FreshNeedReceiveItemEntity> response = null;

            try
            {
                // Unlike the other uploads, the reply's Data is a FreshNeedReceiveItemEntity
                // rather than a bool, parsed with default settings.
                response = JsonConvert.DeserializeObject<ApiResponse<FreshNeedReceiveItemEntity>>(result);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, result));
            }

            if (response.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // The entity is returned as the server built it; on a success code with null Data
                // the caller gets null.
                return response.Data;
            }

            throw ApiClientTool.ThrowException(response.Code, response.Message);

        }
        /// <summary>
        /// 保存拣货任务
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public bool SavePickTask(List<PickTaskRequest> request)
        {
            string domain = ClientGlobal.BaseAddress;

            var url = $"{domain}/posapi/Picking/SavePickTask";

            // The whole list is serialized as one JSON array and sent in a single request; an
            // empty list goes as [] and a null list as null.
            var postData = JsonConvert.SerializeObject(request);

            // The reply to the batch is a single bool, not one result per task.
            var result = HttpUtility.Post(url, postData, 30000);

            ApiResponse<bool> response = null;

            try
            {
                response = JsonConvert.DeserializeObject<ApiResponse<bool>>(result);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, result));
            }

            if (response.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return response.Data;
            }

            throw ApiClientTool.ThrowException(response.Code, response.Message);

        }

        /// <summary>
        /// 获取拣货任务
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public List<PickTaskRequest> GetPickTask(PickTaskRequest request)
        {
            string domain = ClientGlobal.BaseAddress;

            var url = $"{domain}/posapi/Picking/GetPickTask";

            // GetPickTask sends its single PickTaskRequest as a JSON body instead of signed query
            // parameters, making it the only list-returning method here that uses POST.
            var postData = JsonConvert.SerializeObject(request);

            var result = HttpUtility.Post(url, postData, 30000);

            ApiResponse<List<PickTaskRequest>> response = null;

            try
            {
                // The reply is read as a list of the same PickTaskRequest type that was sent.
                response = JsonConvert.DeserializeObject<ApiResponse<List<PickTaskRequest>>>(result);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, result));
            }

            if (response.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return response.Data;
            }

            throw ApiClientTool.ThrowException(response.Code, response.Message);

        }

        /// <summary>
        /// 根据单据日期和任务标识验证
        /// </summary>
        /// <param name="sheetDate"></param>
        /// <returns></returns>
        public List<PickTaskRequest> SelectBySheetDate(string sheetDate)
        {
            string domain = ClientGlobal.BaseAddress;

            // Only sheetDate is signed; its text goes into both the signed string and the query
            // exactly as passed, so the caller's date format is what the server sees.
            string sign = SignHelper.Sign($"{ClientGlobal.AppKey}sheetDate={sheetDate}");

            var url = $"{domain}/posapi/Picking/SelectBySheetDate?sheetDate={sheetDate}&sign={sign}";

            // Sent as GET with the sign in the query, unlike the other pick-task methods, which
            // POST.
            var result = HttpUtility.Get(url, 30000);
            ApiResponse<List<PickTaskRequest>> response = null;

            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Double;
                // Parsed with the GET settings, while GetPickTask parses the same
                // List<PickTaskRequest> with defaults.
                response = JsonConvert.DeserializeObject<ApiResponse<List<PickTaskRequest>>>(result, setting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, result));
            }

            if (response.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return response.Data;
            }

            throw ApiClientTool.ThrowException(response.Code, response.Message);
        }

        /// <summary>
        /// 根据Id更新状态
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public bool UpdateState(PickTaskRequest request)
        {
            string domain = ClientGlobal.BaseAddress;

            var url = $"{domain}/posapi/Picking/UpdateState";

            // The whole PickTaskRequest is serialized; nothing is signed or put in the query.
            var postData = JsonConvert.SerializeObject(request);

            var result = HttpUtility.Post(url, postData, 30000);

            ApiResponse<bool> response = null;

            try
            {
                response = JsonConvert.DeserializeObject<ApiResponse<bool>>(result);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, result));
            }

            if (response.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // true or false is the server's answer for this update; a non-success code throws
                // below instead.
                return response.Data;
            }

            throw ApiClientTool.ThrowException(response.Code, response.Message);

        }

    }
}

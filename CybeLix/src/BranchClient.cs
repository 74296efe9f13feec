/*
 * Wraps the server's branch and point-of-sale endpoints as blocking calls that return typed
 * results. Each query method builds a name=value text of its parameters, signs it with SignHelper,
 * and sends a GET with the same pairs plus the sign value in the query string. Each upload method
 * serializes a request object to JSON and POSTs it with no sign value. Every method then reads an
 * ApiResponse envelope: it returns Data when Code equals the Success state and otherwise throws
 * the exception that ApiClientTool builds from the code and message. The class holds no fields,
 * and each call reads ClientGlobal.BaseAddress when it runs.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Data;

namespace CybeLix
{
    public class BranchClient
    {
        /// <summary>
        /// This method takes no parameters, so the signed text is empty: formatting "{0}" with ""
        /// gives "", and the query string carries only the sign value. Data is deserialized
        /// straight into a DataTable, with Json.NET building the columns from the JSON row objects.
        /// </summary>
        public DataTable GetRetailBranch()
        {
            var url = ClientGlobal.BaseAddress;
            var sign = SignHelper.Sign(string.Format("{0}", ""));
            var get = string.Format("{0}/posapi/Branch/GetRetailBranch?&sign={1}", url, sign);
            // 30 * 1000 = 30000 is passed as HttpUtility's timeout argument. Every call in this
            // file uses that figure except GetUpdateDataToJson.
            var back = HttpUtility.Get(get, 30 * 1000);
            // The variable is declared outside the try so that the success check after parsing can
            // read it.
            ApiResponse<DataTable> result = null;
            try
            {
                // NullValueHandling.Ignore skips JSON nulls, so the matching members keep their
                // defaults. FloatParseHandling.Decimal reads fractional numbers as decimal rather
                // than double, so a value such as 0.1 arrives exactly.
                var settings = new JsonSerializerSettings();
                settings.NullValueHandling = NullValueHandling.Ignore;
                settings.FloatParseHandling = FloatParseHandling.Decimal;
                result = JsonConvert.DeserializeObject<ApiResponse<DataTable>>(back, settings);
            }
            catch
            {
                // Any parsing failure is replaced by a plain Exception whose message holds the
                // full request URL, sign value included, and the raw reply body. The parser's own
                // exception is not attached.
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", get, back));
            }

            // Code is compared with the integer value of OpenApiStateEnum.Success. Any other code,
            // including one the enum does not name, takes the throw path.
            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return result.Data;
            }
            // ApiClientTool.ThrowException produces the exception object from the server's code
            // and message, and this statement throws it. Ending the path with throw means no
            // return value is needed here.
            throw ApiClientTool.ThrowException(result.Code, result.Message);
        }
        /// <summary>
        /// The signed text is "flowId=" followed by the number; for example, flowId 120 signs as
        /// "flowId=120". The leading "{0}" slot is filled with "", so nothing comes before the
        /// first pair. The query lists the same pair in the same order, and any new parameter has
        /// to go into both strings.
        /// </summary>
        public SyncListResponse<BranchManageScopeEntity> GetBranchManageScopeEntity(int flowId)
        {
            var url = ClientGlobal.BaseAddress;
            var sign = SignHelper.Sign(string.Format("{0}flowId={1}", "", flowId));
            var get = string.Format("{0}/posapi/Branch/GetBranchManageScopeEntity?flowId={1}&sign={2}", url, flowId, sign);
            var back = HttpUtility.Get(get, 30 * 1000);
            ApiResponse<SyncListResponse<BranchManageScopeEntity>> result = null;
            try
            {
                var settings = new JsonSerializerSettings();
                settings.NullValueHandling = NullValueHandling.Ignore;
                settings.FloatParseHandling = FloatParseHandling.Decimal;
                result = JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<BranchManageScopeEntity>>>(back, settings);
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
        /// Same request and reply handling as GetBranchManageScopeEntity, but against the
        /// scope-entry endpoint, returning a SyncListResponse of entry entities.
        /// </summary>
        public SyncListResponse<BranchManageScopeEntryEntity> GetBranchManageScopeEntryEntity(int flowId)
        {
            var url = ClientGlobal.BaseAddress;
            var sign = SignHelper.Sign(string.Format("{0}flowId={1}", "", flowId));
            var get = string.Format("{0}/posapi/Branch/GetBranchManageScopeEntryEntity?flowId={1}&sign={2}", url, flowId, sign);
            var back = HttpUtility.Get(get, 30 * 1000);
            ApiResponse<SyncListResponse<BranchManageScopeEntryEntity>> result = null;
            try
            {
                var settings = new JsonSerializerSettings();
                settings.NullValueHandling = NullValueHandling.Ignore;
                settings.FloatParseHandling = FloatParseHandling.Decimal;
                result = JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<BranchManageScopeEntryEntity>>>(back, settings);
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
        /// This method POSTs the serialized request with no sign value and a timeout argument of
        /// 100 * 1000 = 100000, longer than the 30000 used everywhere else in this file.
        /// </summary>
        public string GetUpdateDataToJson(GetFirstTranToJsonRequest request)
        {
            var url = ClientGlobal.BaseAddress + "/posapi/Branch/GetUpdateDataToJson";
            string json = JsonConvert.SerializeObject(request);
            string back = HttpUtility.Post(url, json, 100 * 1000);
            ApiResponse<string> result = null;
            try
            {
                // The reply is parsed with default settings, unlike the GET methods. Data is
                // returned as the string the server placed in it, without further parsing.
                result = JsonConvert.DeserializeObject<ApiResponse<string>>(back);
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
        /// This method signs six pairs in the same order as the query string. The first four values
        /// are inserted into the URL unescaped.
        /// </summary>
        public DataTable GetDCBranchListByParam(string operId, string operBranchId, string branchId, string sheetType, string searchBranchId, string searchBranchName)
        {
            var url = ClientGlobal.BaseAddress;
            // string.Format turns a null argument into "", which matches the ?? "" applied to the
            // search values in the URL. A null search term therefore signs and sends as empty.
            var sign = SignHelper.Sign(string.Format("{0}operId={1}&operBranchId={2}&branchId={3}&sheetType={4}&searchBranchId={5}&searchBranchName={6}",
                "", operId, operBranchId, branchId, sheetType, searchBranchId, searchBranchName));
            // The two search values are signed as typed and sent URL-encoded, so the server reads
            // them back as typed.
            var get = string.Format("{0}/posapi/Branch/GetDCBranchListByParam?operId={1}&operBranchId={2}&branchId={3}&sheetType={4}&searchBranchId={5}&searchBranchName={6}&sign={7}",
                url, operId, operBranchId, branchId, sheetType, Uri.EscapeDataString(searchBranchId ?? ""), Uri.EscapeDataString(searchBranchName ?? ""), sign);
            var back = HttpUtility.Get(get, 30 * 1000);
            ApiResponse<DataTable> result = null;
            try
            {
                var settings = new JsonSerializerSettings();
                settings.NullValueHandling = NullValueHandling.Ignore;
                settings.FloatParseHandling = FloatParseHandling.Decimal;
                result = JsonConvert.DeserializeObject<ApiResponse<DataTable>>(back, settings);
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
        /// The text "branchId=...&amp;loginIp=..." is signed in query order. Data comes back as a
        /// string.
        /// </summary>
        public string SearchPos(string branchId, string loginIp)
        {
            var url = ClientGlobal.BaseAddress;
            var sign = SignHelper.Sign(string.Format("{0}branchId={1}&loginIp={2}", "", branchId, loginIp));
            var get = string.Format("{0}/posapi/Branch/SearchPos?branchId={1}&loginIp={2}&sign={3}", url, branchId, loginIp, sign);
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
        /// This is an unsigned POST of the serialized SavePosRequest with a 30000 timeout argument.
        /// The reply is parsed with default settings into a SavePosResponse.
        /// </summary>
        public SavePosResponse SavePos(SavePosRequest request)
        {
            var url = ClientGlobal.BaseAddress + "/posapi/Branch/SavePos";
            string json = JsonConvert.SerializeObject(request);
            string back = HttpUtility.Post(url, json, 30 * 1000);
            ApiResponse<SavePosResponse> result = null;
            try
            {
                result = JsonConvert.DeserializeObject<ApiResponse<SavePosResponse>>(back);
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
        /// Returns the integer the server puts in Data. If a success reply leaves Data out,
        /// Json.NET keeps int's default of 0.
        /// </summary>
        public int UploadPosOpertion(UploadPosOpertionRequest request)
        {
            var url = ClientGlobal.BaseAddress + "/posapi/Branch/UploadPosOpertion";
            string json = JsonConvert.SerializeObject(request);
            string back = HttpUtility.Post(url, json, 30 * 1000);
            ApiResponse<int> result = null;
            try
            {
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
        /// <summary>
        /// Signs posStorageId, branchId and branchName in query order, and returns Data as a List
        /// of BranchEntity. All three values go into the URL unescaped.
        /// </summary>
        public List<BranchEntity> GetBranchEntityListByAround(string posStorageId, string branchId, string branchName)
        {
            var url = ClientGlobal.BaseAddress;
            var sign = SignHelper.Sign(string.Format("{0}posStorageId={1}&branchId={2}&branchName={3}", "", posStorageId, branchId, branchName));
            var get = string.Format("{0}/posapi/Branch/GetBranchEntityListByAround?posStorageId={1}&branchId={2}&branchName={3}&sign={4}",
                url, posStorageId, branchId, branchName, sign);
            var back = HttpUtility.Get(get, 30 * 1000);
            ApiResponse<List<BranchEntity>> result = null;
            try
            {
                var settings = new JsonSerializerSettings();
                settings.NullValueHandling = NullValueHandling.Ignore;
                settings.FloatParseHandling = FloatParseHandling.Decimal;
                result = JsonConvert.DeserializeObject<ApiResponse<List<BranchEntity>>>(back, settings);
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
        /// Works like the scope queries: flowId alone is signed, so 0 signs as "flowId=0". Data is
        /// a SyncListResponse of BranchEntity.
        /// </summary>
        public SyncListResponse<BranchEntity> GetBranchEntityList(int flowId)
        {
            var url = ClientGlobal.BaseAddress;
            var sign = SignHelper.Sign(string.Format("{0}flowId={1}", "", flowId));
            var get = string.Format("{0}/posapi/Branch/GetBranchEntityList?flowId={1}&sign={2}", url, flowId, sign);
            var back = HttpUtility.Get(get, 30 * 1000);
            ApiResponse<SyncListResponse<BranchEntity>> result = null;
            try
            {
                var settings = new JsonSerializerSettings();
                settings.NullValueHandling = NullValueHandling.Ignore;
                settings.FloatParseHandling = FloatParseHandling.Decimal;
                result = JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<BranchEntity>>>(back, settings);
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
        /// Four values are signed and sent in the order branchId, selectBranchId, selectBranchName,
        /// sheetType. The two select values, unlike the search values in GetDCBranchListByParam, go
        /// into the URL unescaped. Data is read as a DataTable.
        /// </summary>
        public DataTable GetTransferBranch(string branchId, string selectBranchId, string selectBranchName, string sheetType)
        {
            var url = ClientGlobal.BaseAddress;
            var sign = SignHelper.Sign(string.Format("{0}branchId={1}&selectBranchId={2}&selectBranchName={3}&sheetType={4}", "", branchId, selectBranchId, selectBranchName, sheetType));
            var get = string.Format("{0}/posapi/Branch/GetTransferBranch?branchId={1}&selectBranchId={2}&selectBranchName={3}&sheetType={4}&sign={5}",
                url, branchId, selectBranchId, selectBranchName, sheetType, sign);
            var back = HttpUtility.Get(get, 30 * 1000);
            ApiResponse<DataTable> result = null;
            try
            {
                var settings = new JsonSerializerSettings();
                settings.NullValueHandling = NullValueHandling.Ignore;
                settings.FloatParseHandling = FloatParseHandling.Decimal;
                result = JsonConvert.DeserializeObject<ApiResponse<DataTable>>(back, settings);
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
        /// Signs userId, superGrantFlag and key in that order. The same three pairs go unescaped
        /// into the query before the sign value, and Data is read as a DataTable.
        /// </summary>
        public DataTable GetDeliveryBranchList(string userId, string superGrantFlag, string key)
        {
            var url = ClientGlobal.BaseAddress;
            var sign = SignHelper.Sign(string.Format("{0}userId={1}&superGrantFlag={2}&key={3}", "", userId, superGrantFlag, key));
            var get = string.Format("{0}/posapi/Branch/GetDeliveryBranchList?userId={1}&superGrantFlag={2}&key={3}&sign={4}",
                url, userId, superGrantFlag, key, sign);
            var back = HttpUtility.Get(get, 30 * 1000);
            ApiResponse<DataTable> result = null;
            try
            {
                var settings = new JsonSerializerSettings();
                settings.NullValueHandling = NullValueHandling.Ignore;
                settings.FloatParseHandling = FloatParseHandling.Decimal;
                result = JsonConvert.DeserializeObject<ApiResponse<DataTable>>(back, settings);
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
    }
}

/*
 * Wraps the server's Util endpoints as blocking calls, one method per endpoint, each building its
 * URL from ClientGlobal.BaseAddress. Lookups are GETs whose query parameters are also formatted
 * into the text passed to SignHelper.Sign, with the resulting sign appended last to the query.
 * AddMacAddReq and UploadPosVersion instead POST a serialized request body and build no sign. Each
 * reply is read as an ApiResponse wrapper: a parse failure becomes an exception quoting the URL
 * and raw body, the Success code returns Data, and any other code is passed to
 * ApiClientTool.ThrowException and thrown. The class has no fields, so no state is shared between
 * calls.
 */
using System;
using Newtonsoft.Json;

namespace CybeLix
{
    /// <summary>
    /// Carries server time, version numbers and device-approval calls. All of them follow the same
    /// success-code 10 rule.
    /// </summary>
    public class UtilClient
    {
        /// <summary>
        /// No parameters, so only the empty prefix is signed. The returned DateTime is the server's
        /// time, not the local clock's.
        /// </summary>
        public DateTime GetServerDateTime()
        {
            var url = ClientGlobal.BaseAddress;
            var sign = SignHelper.Sign(string.Format("{0}", ""));
            var get = string.Format("{0}/posapi/Util/GetServerDateTime?&sign={1}", url, sign);
            // This call sits outside the try below, so any exception it raises reaches the caller
            // directly instead of being reworded as a JSON error. The limit is 30 * 1000 = 30000
            // ms.
            var back = HttpUtility.Get(get, 30 * 1000);
            // Declared before the try so that the Code check after it can read it. That check is
            // reached only when deserialization did not throw.
            ApiResponse<DateTime> result = null;
            try
            {
                // A fresh settings object is built on every call, so nothing here is shared
                // between calls or threads.
                var settings = new JsonSerializerSettings();
                settings.NullValueHandling = NullValueHandling.Ignore;
                settings.FloatParseHandling = FloatParseHandling.Decimal;
                // Json.NET parses the ISO-style date string in Data into DateTime during
                // deserialization.
                result = JsonConvert.DeserializeObject<ApiResponse<DateTime>>(back, settings);
            }
            catch
            {
                // The bare catch discards the parser's own exception. Only the full URL, including
                // its sign, and the raw reply text survive, in the message.
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", get, back));
            }

            // On any code other than 10 no time is returned, so callers cannot fall back to a
            // default time here.
            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return result.Data;
            }
            throw ApiClientTool.ThrowException(result.Code, result.Message);
        }
        /// <summary>
        /// Fetches a version string signed over the empty prefix only, like GetServerDateTime. The
        /// string Data is returned unchanged, and it stays null when the reply's Data is null or
        /// absent.
        /// </summary>
        public string GetSqlVersionService()
        {
            var url = ClientGlobal.BaseAddress;
            var sign = SignHelper.Sign(string.Format("{0}", ""));
            var get = string.Format("{0}/posapi/Util/GetSqlVersionService?&sign={1}", url, sign);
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
            // Both the server's Code and its Message are handed to ThrowException, and the
            // exception it returns is thrown here.
            throw ApiClientTool.ThrowException(result.Code, result.Message);
        }
        /// <summary>
        /// Device approval requests are posted as a body, so the MAC address inside is not covered
        /// by a sign.
        /// </summary>
        public string AddMacAddReq(AddMacAddReqRequest request)
        {
            // For POSTs the endpoint path is part of the URL and all parameters travel in the
            // body, so no query string or sign is built.
            var url = ClientGlobal.BaseAddress + "/posapi/Util/AddMacAddReq";
            // Serialized with default settings, so null members of the request are written out as
            // JSON nulls rather than omitted.
            string json = JsonConvert.SerializeObject(request);
            // Uses the same 30000 ms limit as the GET calls.
            string back = HttpUtility.Post(url, json, 30 * 1000);
            ApiResponse<string> result = null;
            try
            {
                // Default settings are used here. Because Data is a string, the GET settings would
                // produce the same result.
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
        /// macAddress is used as the sign key name here, while UpdateMacAddrLoginDate uses macAddr.
        /// Each must match its own query string.
        /// </summary>
        public string MacAddrIsApproving(string macAddress)
        {
            var url = ClientGlobal.BaseAddress;
            // For macAddress "AB" the signed text is macAddress=AB and the query carries
            // macAddress=AB. The value is not URL-encoded in either place, so the two stay
            // identical.
            var sign = SignHelper.Sign(string.Format("{0}macAddress={1}", "", macAddress));
            var get = string.Format("{0}/posapi/Util/MacAddrIsApproving?macAddress={1}&sign={2}", url, macAddress, sign);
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
        /// The bool returned is the server's Data, and failures throw instead of returning false.
        /// </summary>
        public bool UploadPosVersion(UploadPosVersionRequest request)
        {
            var url = ClientGlobal.BaseAddress + "/posapi/Util/UploadPosVersion";
            string json = JsonConvert.SerializeObject(request);
            string back = HttpUtility.Post(url, json, 30 * 1000);
            ApiResponse<bool> result = null;
            try
            {
                // On success a JSON true or false in Data is returned as is. If Data is absent,
                // bool's default false comes back.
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
        /// <summary>
        /// flowId is formatted as an int in both places. For example, flowId=25 signs the text
        /// flowId=25 and sends ?flowId=25. The SyncListResponse returned is whatever the server put
        /// in Data.
        /// </summary>
        public SyncListResponse<SysMacAddrEntity> GetSysMacAddrEntityList(int flowId)
        {
            var url = ClientGlobal.BaseAddress;
            var sign = SignHelper.Sign(string.Format("{0}flowId={1}", "", flowId));
            var get = string.Format("{0}/posapi/Util/GetSysMacAddrEntityList?flowId={1}&sign={2}", url, flowId, sign);
            var back = HttpUtility.Get(get, 30 * 1000);
            ApiResponse<SyncListResponse<SysMacAddrEntity>> result = null;
            try
            {
                var settings = new JsonSerializerSettings();
                settings.NullValueHandling = NullValueHandling.Ignore;
                settings.FloatParseHandling = FloatParseHandling.Decimal;
                result = JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<SysMacAddrEntity>>>(back, settings);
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
        /// The parameter is named custId and is sent under that name, both signed and in the query.
        /// </summary>
        public bool IsExistMobileNum(string custId)
        {
            var url = ClientGlobal.BaseAddress;
            // For custId "C1" the signed text is custId=C1. A null custId formats as empty text,
            // giving custId= in both the sign and the query.
            var sign = SignHelper.Sign(string.Format("{0}custId={1}", "", custId));
            var get = string.Format("{0}/posapi/Util/IsExistMobileNum?custId={1}&sign={2}", url, custId, sign);
            var back = HttpUtility.Get(get, 30 * 1000);
            ApiResponse<bool> result = null;
            try
            {
                var settings = new JsonSerializerSettings();
                settings.NullValueHandling = NullValueHandling.Ignore;
                settings.FloatParseHandling = FloatParseHandling.Decimal;
                result = JsonConvert.DeserializeObject<ApiResponse<bool>>(back, settings);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", get, back));
            }

            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // The bool is the server's answer for this custId. A failure code throws instead
                // of returning false.
                return result.Data;
            }
            throw ApiClientTool.ThrowException(result.Code, result.Message);
        }
        /// <summary>
        /// The capitalised names BranchId and PosId are signed and sent exactly as written. The
        /// signed text and the query must use the same case.
        /// </summary>
        public bool IsAiAuthorization(string BranchId, string PosId)
        {
            var url = ClientGlobal.BaseAddress;
            // With BranchId "01" and PosId "02" the signed text is BranchId=01&PosId=02, joined by
            // an ampersand in the same order as the query.
            var sign = SignHelper.Sign(string.Format("{0}BranchId={1}&PosId={2}", "", BranchId, PosId));
            var get = string.Format("{0}/posapi/Util/IsAiAuthorization?BranchId={1}&PosId={2}&sign={3}", url, BranchId, PosId, sign);
            var back = HttpUtility.Get(get, 30 * 1000);
            ApiResponse<bool> result = null;
            try
            {
                var settings = new JsonSerializerSettings();
                settings.NullValueHandling = NullValueHandling.Ignore;
                settings.FloatParseHandling = FloatParseHandling.Decimal;
                result = JsonConvert.DeserializeObject<ApiResponse<bool>>(back, settings);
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
        /// This GET changes server state (a login date) but is signed like the read-only calls. The
        /// int returned is the server's Data.
        /// </summary>
        public int UpdateMacAddrLoginDate(string macAddr)
        {
            var url = ClientGlobal.BaseAddress;
            // For macAddr "AB" the signed text is macAddr=AB. Signing under macAddress instead
            // would no longer match this query's parameter name.
            var sign = SignHelper.Sign(string.Format("{0}macAddr={1}", "", macAddr));
            var get = string.Format("{0}/posapi/Util/UpdateMacAddrLoginDate?macAddr={1}&sign={2}", url, macAddr, sign);
            var back = HttpUtility.Get(get, 30 * 1000);
            ApiResponse<int> result = null;
            try
            {
                var settings = new JsonSerializerSettings();
                settings.NullValueHandling = NullValueHandling.Ignore;
                settings.FloatParseHandling = FloatParseHandling.Decimal;
                // The int Data is read as sent. If the reply omits it, the success path returns 0.
                result = JsonConvert.DeserializeObject<ApiResponse<int>>(back, settings);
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
        /// No parameters, so only the empty prefix is signed. The version is returned as the
        /// server's int.
        /// </summary>
        public int GetVersionNumber()
        {
            var url = ClientGlobal.BaseAddress;
            var sign = SignHelper.Sign(string.Format("{0}", ""));
            // There are no parameters before sign, so the query reads ?&sign=… while the signed
            // text is empty.
            var get = string.Format("{0}/posapi/Util/GetVersionNumber?&sign={1}", url, sign);
            var back = HttpUtility.Get(get, 30 * 1000);
            ApiResponse<int> result = null;
            try
            {
                var settings = new JsonSerializerSettings();
                settings.NullValueHandling = NullValueHandling.Ignore;
                settings.FloatParseHandling = FloatParseHandling.Decimal;
                // Data that cannot be read as an int, such as text, fails here and ends up in the
                // catch below.
                result = JsonConvert.DeserializeObject<ApiResponse<int>>(back, settings);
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

/*
 * Calls the backend's /posapi/Online endpoints for the POS and turns each JSON reply into typed
 * data. Every method builds its URL from ClientGlobal.BaseAddress, sends it through HttpUtility
 * and deserializes the body as ApiResponse<T> with Json.NET. It returns Data only when Code equals
 * OpenApiStateEnum.Success. The read methods use GET and add a sign that SignHelper computes over
 * ClientGlobal.AppKey followed by the query parameters. UpdateOnlineStatus and
 * UpdateRefundOnlineStatus instead POST the request serialized as JSON and send no sign. The class
 * keeps no state, so calls need no order, and a body that fails to parse or a non-success code
 * both surface as exceptions.
 */
using VelleVel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace CybeLix
{
    /// <summary>
    /// 在线零售客户端
    /// </summary>
    public class OnlineClient
    {
        /// <summary>
        /// Pos机查询在线零售单异常单据
        /// </summary>
        /// <param name="branchId"></param>
        /// <param name="operDate"></param>
        /// <returns></returns>
        public List<OnLineSheetType> GetOnlineOrder(string branchId, string operDate)
        {
            // BaseAddress is joined to the path with no separator added, so it is used as given; a
            // value ending in a slash would put // before posapi.
            string domain = ClientGlobal.BaseAddress;

            // The signed text is AppKey immediately followed by the query pairs without sign: with
            // AppKey K, branchId B01 and operDate D it is "KbranchId=B01&operDate=D". The URL
            // below repeats these same pairs in the same order, so the two strings stay in step
            // when either changes.
            string sign = SignHelper.Sign($"{ClientGlobal.AppKey}branchId={branchId}&operDate={operDate}");

            // Values go into the query as passed, without URL encoding, which keeps them character
            // for character equal to the text that was signed.
            var url = $"{domain}/posapi/Online/GetOnlineOrder?branchId={branchId}&operDate={operDate}&sign={sign}";

            // The 30000 argument is shared by every call in these clients; result is the raw
            // response body as a string.
            var result = HttpUtility.Get(url, 30000);
            ApiResponse<List<OnLineSheetType>> response = null;

            try
            {
                // Fresh settings are built for each call, while the POST methods below parse with
                // Json.NET's defaults.
                JsonSerializerSettings setting = new JsonSerializerSettings();
                // Ignore skips JSON nulls instead of assigning them, so a member the server sends
                // as null keeps the value the target type's constructor gave it.
                setting.NullValueHandling = NullValueHandling.Ignore;
                // Double makes untyped fractional numbers read as double rather than decimal;
                // members with a declared numeric type are still converted to that type.
                setting.FloatParseHandling = FloatParseHandling.Double;
                response = JsonConvert.DeserializeObject<ApiResponse<List<OnLineSheetType>>>(result, setting);
            }
            catch
            {
                // Any exception thrown while parsing is replaced by this one, including the
                // ArgumentNullException Json.NET raises for a null body. Its message carries the
                // full URL with its sign and the raw body.
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, result));
            }

            // Only exact equality with the success value returns data; every other code, including
            // values the enum does not name, goes to the throw below.
            if (response.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Data is returned as parsed: if the reply omits it or sends null, the caller gets
                // null rather than an empty list.
                return response.Data;
            }
            // ThrowException hands back an exception that is thrown here, which also lets the
            // compiler see that no path falls off the end of the method.
            throw ApiClientTool.ThrowException(response.Code, response.Message);
        }

        /// <summary>
        /// Pos机查询在线零售单异常单据
        /// </summary>
        /// <param name="branchId"></param>
        /// <returns></returns>
        public List<OnLineOrder> GetOnlineOrderList(string branchId)
        {
            string domain = ClientGlobal.BaseAddress;

            // Only branchId is signed here; for branchId B01 and AppKey K the text is
            // "KbranchId=B01", matching the single query pair below.
            string sign = SignHelper.Sign($"{ClientGlobal.AppKey}branchId={branchId}");

            var url = $"{domain}/posapi/Online/GetOnlineOrderList?branchId={branchId}&sign={sign}";

            var result = HttpUtility.Get(url, 30000);
            ApiResponse<List<OnLineOrder>> response = null;

            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Double;
                response = JsonConvert.DeserializeObject<ApiResponse<List<OnLineOrder>>>(result, setting);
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

        ///<summary>
        ///Pos机查询在线单据(退单)
        ///</summary>
        ///<param name="branchId">门店</param>
        ///<returns></returns>
        public List<OnLineOrder> GetOnlineRefundOrderList(string branchId)
        {
            string domain = ClientGlobal.BaseAddress;

            string sign = SignHelper.Sign($"{ClientGlobal.AppKey}branchId={branchId}");

            // Same request shape as GetOnlineOrderList; only the action name in the path differs,
            // and both deserialize into List<OnLineOrder>.
            var url = $"{domain}/posapi/Online/GetOnlineRefundOrderList?branchId={branchId}&sign={sign}";

            var result = HttpUtility.Get(url, 30000);
            ApiResponse<List<OnLineOrder>> response = null;

            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Double;
                response = JsonConvert.DeserializeObject<ApiResponse<List<OnLineOrder>>>(result, setting);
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
        /// 单据入库(订单入库)
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public bool UpdateOnlineStatus(UpdateOnlineStatusRequest request)
        {
            string domain = ClientGlobal.BaseAddress;

            var url = $"{domain}/posapi/Online/UpdateOnlineStatus";

            // Serialized with Json.NET defaults, so null members are written as null in the body
            // rather than left out.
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
                // A success code with Data false returns false without throwing, so callers see
                // two kinds of failure: a false result and an exception.
                return response.Data;
            }
            throw ApiClientTool.ThrowException(response.Code, response.Message);
        }

        /// <summary>
        /// 验证在线是否存在
        /// </summary>
        /// <param name="id">单号</param>
        /// <returns></returns>
        public bool ValidateReturnOnlineRetail(string id)
        {
            string domain = ClientGlobal.BaseAddress;
            // The sign covers only id, e.g. "Kid=R1" for AppKey K and id R1.
            string sign = SignHelper.Sign($"{ClientGlobal.AppKey}id={id}");

            var url = $"{domain}/posapi/Online/ValidateReturnOnlineRetail?id={id}&sign={sign}";

            var result = HttpUtility.Get(url, 30000);
            ApiResponse<bool> response = null;

            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Double;
                response = JsonConvert.DeserializeObject<ApiResponse<bool>>(result, setting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, result));
            }

            if (response.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // A non-success code never reaches here; it throws below instead of returning
                // false.
                return response.Data;
            }

            throw ApiClientTool.ThrowException(response.Code, response.Message);
        }

        /// <summary>
        /// 退单入库
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public bool UpdateRefundOnlineStatus(UpdateRefundOnlineStatusRequest request)
        {
            string domain = ClientGlobal.BaseAddress;

            var url = $"{domain}/posapi/Online/UpdateRefundOnlineStatus";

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
                return response.Data;
            }
            throw ApiClientTool.ThrowException(response.Code, response.Message);
        }

        /// <summary>
        /// 交仓单未入库
        /// </summary>
        /// <param name="branchId"></param>
        /// <returns></returns>
        public List<OnLineDeliveryNote> GetOnlineDeliveryLst(string branchId)
        {
            string domain = ClientGlobal.BaseAddress;

            string sign = SignHelper.Sign($"{ClientGlobal.AppKey}branchId={branchId}");

            var url = $"{domain}/posapi/Online/GetOnlineDeliveryLst?branchId={branchId}&sign={sign}";

            var result = HttpUtility.Get(url, 30000);
            ApiResponse<List<OnLineDeliveryNote>> response = null;

            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Double;
                response = JsonConvert.DeserializeObject<ApiResponse<List<OnLineDeliveryNote>>>(result, setting);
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
        /// 订单未入库
        /// </summary>
        /// <param name="branchId"></param>
        /// <returns></returns>
        public List<OnLineRetailIndent> GetOnlineRetailIndentLst(string branchId)
        {
            string domain = ClientGlobal.BaseAddress;

            string sign = SignHelper.Sign($"{ClientGlobal.AppKey}branchId={branchId}");

            // Signed and queried exactly like GetOnlineDeliveryLst; the two differ only in the
            // action name and the element type of the returned list.
            var url = $"{domain}/posapi/Online/GetOnlineRetailIndentLst?branchId={branchId}&sign={sign}";

            var result = HttpUtility.Get(url, 30000);
            ApiResponse<List<OnLineRetailIndent>> response = null;

            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Double;
                response = JsonConvert.DeserializeObject<ApiResponse<List<OnLineRetailIndent>>>(result, setting);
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
    }
}

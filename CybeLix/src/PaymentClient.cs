/*
 * Calls the backend's /posapi/Payment endpoints. UpdatePayment posts a payment record, and the
 * other methods read payment methods and retail payment details through signed GET requests. Each
 * method builds its URL from ClientGlobal.BaseAddress, calls HttpUtility and parses the reply with
 * Json.NET into ApiResponse<T>. Data is returned only for the success code, and otherwise
 * ApiClientTool supplies the exception. No state is kept between calls.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;

namespace CybeLix
{
    /// <summary>
    /// 门店交款客户端
    /// </summary>
    public class PaymentClient
    {
        /// <summary>
        /// 门店交款
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public bool UpdatePayment(UpdatePaymentRequest request)
        {
            string domain = ClientGlobal.BaseAddress;

            var url = $"{domain}/posapi/Payment/UpdatePayment";

            // The request is sent as its Json.NET default serialization and carries no sign,
            // unlike the GET methods of this class.
            var postData = JsonConvert.SerializeObject(request);

            var result = HttpUtility.Post(url, postData, 30000);

            ApiResponse<bool> response = null;
            try
            {
                // Parsed without the null-skipping settings the GET methods use, so JSON nulls are
                // assigned.
                response = JsonConvert.DeserializeObject<ApiResponse<bool>>(result);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, result));
            }
            if (response.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // true or false comes straight from the server's Data; a non-success code throws
                // below instead.
                return response.Data;
            }
            throw ApiClientTool.ThrowException(response.Code, response.Message);
        }

        /// <summary>
        /// 查询付款方式
        /// </summary>
        /// <param name="flowId"></param>
        /// <returns></returns>
        public SyncListResponse<PaymentEntity> GetPaymentEntityList(int flowId)
        {
            string domain = ClientGlobal.BaseAddress;

            // flowId is formatted as decimal text in both the signed string and the URL, e.g.
            // flowId 120 with AppKey K signs "KflowId=120".
            string sign = SignHelper.Sign($"{ClientGlobal.AppKey}flowId={flowId}");

            var url = $"{domain}/posapi/Payment/GetPaymentEntityList?flowId={flowId}&sign={sign}";
            var result = HttpUtility.Get(url, 30000);
            ApiResponse<SyncListResponse<PaymentEntity>> response = null;

            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Double;
                response = JsonConvert.DeserializeObject<ApiResponse<SyncListResponse<PaymentEntity>>>(result, setting);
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
        /// 获取Pos机或Pos机浏览器支持的付款方式
        /// </summary>
        /// <returns></returns>
        public List<string> GetPosPayMentList()
        {
            string domain = ClientGlobal.BaseAddress;

            // With no parameters the signed text is AppKey alone.
            string sign = SignHelper.Sign($"{ClientGlobal.AppKey}");

            // The query opens with ?& so sign is the only named parameter; the empty segment
            // before it carries no name or value.
            var url = $"{domain}/posapi/Payment/GetPosPayMentList?&sign={sign}";
            var result = HttpUtility.Get(url, 30000);
            ApiResponse<List<string>> response = null;

            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Double;
                response = JsonConvert.DeserializeObject<ApiResponse<List<string>>>(result, setting);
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
        /// 获取零售单支付信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public DataTable GetRetailPayEntity(string id)
        {
            string domain = ClientGlobal.BaseAddress;

            string sign = SignHelper.Sign($"{ClientGlobal.AppKey}id={id}");

            var url = $"{domain}/posapi/Payment/GetRetailPayEntity?id={id}&sign={sign}";

            var result = HttpUtility.Get(url, 30000);
            ApiResponse<DataTable> response = null;

            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Double;
                // Json.NET's DataTable converter adds a column for each property name as it first
                // meets it and types the column from that first value. Integers normally give
                // Int64 columns, and with FloatParseHandling.Double a fractional value gives a
                // Double column rather than Decimal.
                response = JsonConvert.DeserializeObject<ApiResponse<DataTable>>(result, setting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, result));
            }

            if (response.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // Callers get a DataTable whose shape is set by the reply, so column names and
                // types are not fixed by this code.
                return response.Data;
            }

            throw ApiClientTool.ThrowException(response.Code, response.Message);
        }
        /// <summary>
        /// 指定单号的零售单支付信息
        /// </summary>
        /// <param name="id">单号</param>
        /// <returns>零售支付信息</returns>
        public List<RetailPayEntity> GetRetailPayListById(string id)
        {
            string domain = ClientGlobal.BaseAddress;

            // Signed the same way as GetRetailPayEntity, over id alone, but the reply is read into
            // typed RetailPayEntity objects rather than a DataTable.
            string sign = SignHelper.Sign($"{ClientGlobal.AppKey}id={id}");

            var url = $"{domain}/posapi/Payment/GetRetailPayListById?id={id}&sign={sign}";

            var result = HttpUtility.Get(url, 30000);
            ApiResponse<List<RetailPayEntity>> response = null;

            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Double;
                response = JsonConvert.DeserializeObject<ApiResponse<List<RetailPayEntity>>>(result, setting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, result));
            }

            if (response.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                // An empty or null list is passed through unchanged.
                return response.Data;
            }

            throw ApiClientTool.ThrowException(response.Code, response.Message);
        }
    }
}

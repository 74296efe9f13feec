/*
 * Requests the supplier list for a chosen store from the POS API and returns it as a DataTable.
 * Both query parameters are signed together, and the GET response is parsed into an ApiResponse
 * envelope. The table is handed back only when Code is Success. A parse failure or any other code
 * raises an exception.
 */
using VelleVel;
using System;
using Newtonsoft.Json;
using System.Data;
namespace CybeLix
{
    public class SupplierClient
    {
        
        /// <summary>
        /// 获取供应商
        /// </summary>
        /// <param name="selectBranchId">选择的门店Id</param>
        /// <param name="selectBranchName">选择的门店名称</param>
        public DataTable GetSupplier(string selectBranchId,string selectBranchName)
        {
            string baseAddress = ClientGlobal.BaseAddress;
            // The signed text joins both pairs with & in URL order, for example
            // selectBranchId=7&selectBranchName=A.
            string s = SignHelper.Sign("" + "selectBranchId=" + selectBranchId +"&selectBranchName="+selectBranchName);
            string url = string.Format(baseAddress + "/posapi/Supplier/GetSupplier?selectBranchId={0}&selectBranchName={1}&sign={2}",
               selectBranchId, selectBranchName,s);
            string html = HttpUtility.Get(url);
            ApiResponse<DataTable> result = null;
            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Decimal;
                result = JsonConvert.DeserializeObject<ApiResponse<DataTable>>(html, setting);
            }
            catch
            {
                // A deserialization failure is replaced by an exception carrying the request URL
                // and raw response body, and the inner exception is dropped.
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, html));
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

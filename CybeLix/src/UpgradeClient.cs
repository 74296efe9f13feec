/*
 * Wraps the server's upgrade endpoints as synchronous calls. Each method builds a URL from
 * ClientGlobal.BaseAddress, sends its request (a JSON body, or a signed GET for the server time)
 * and unwraps an ApiResponse envelope. A reply that cannot be parsed becomes an exception carrying
 * the URL and the raw text. A parsed reply whose Code is not OpenApiStateEnum.Success becomes the
 * exception that ApiClientTool.ThrowException returns. The class holds no fields, so the methods
 * share no state besides the base address and can be called in any order.
 */
using System;
using VelleVel;
using Newtonsoft.Json;

namespace CybeLix
{
    /// <summary>
    /// WebAPi：升级系统
    /// </summary>
    public class UpgradeClient
    {
        /// <summary>
        /// <para>检查版本是否需要升级</para>
        /// </summary>
        public ServerInfo CheckVersion(ClientPosInfo request)
        {
            string apiUrl = string.Concat(ClientGlobal.BaseAddress, "/posapi/Upgrade/CheckVersion");
            string strParas = JsonConvert.SerializeObject(request);
            // The last argument is 300000 here and in CheckUpgradeVersion, ten times the 30000
            // that the download, delete and time calls pass.
            string result = HttpUtility.Post(apiUrl, strParas, 300000);
            ApiResponse<ServerInfo> ret = null;
            try
            {
                ret = JsonConvert.DeserializeObject<ApiResponse<ServerInfo>>(result);
            }
            catch
            {
                // Any deserialization failure is replaced by a new exception whose message holds
                // the URL and the raw response text, so the server's actual reply stays visible.
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", apiUrl, result));
            }

            // Only a Code equal to Success yields Data; any other code, even with Data filled in,
            // ends in the exception built from Code and Message.
            if (ret.Code == (int)VelleVel.OpenApiStateEnum.Success ){
                return ret.Data;
            }
            throw ApiClientTool.ThrowException(ret.Code, ret.Message);
        }

        /// <summary>
        /// 检测客户端是否需要升级
        /// </summary>
        public ServerInfo CheckUpgradeVersion(ClientUpgradeInfo request)
        {
            string apiUrl = string.Concat(ClientGlobal.BaseAddress, "/posapi/Upgrade/CheckUpgradeVersion");
            string strParas = JsonConvert.SerializeObject(request);
            string result = HttpUtility.Post(apiUrl, strParas, 300000);
            ApiResponse<ServerInfo> ret = null;
            try
            {
                ret = JsonConvert.DeserializeObject<ApiResponse<ServerInfo>>(result);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", apiUrl, result));
            }
            if (ret.Code == (int)VelleVel.OpenApiStateEnum.Success ){
                return ret.Data;
            }
            throw ApiClientTool.ThrowException(ret.Code, ret.Message);
        }


        /// <summary>
        /// 根据传入的文件信息从服务器下载文件
        /// </summary>
        public KMFile DownloadFile(KMFile request)
        {
            string apiUrl = string.Concat(ClientGlobal.BaseAddress, "/posapi/Upgrade/DownloadFile");
            string strParas = JsonConvert.SerializeObject(request);
            string result = HttpUtility.Post(apiUrl, strParas, 30000);
            ApiResponse<KMFile> ret = null;
            try
            {
                ret = JsonConvert.DeserializeObject<ApiResponse<KMFile>>(result);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", apiUrl, result));
            }
            if (ret.Code == (int)VelleVel.OpenApiStateEnum.Success ){
                return ret.Data;
            }
            throw ApiClientTool.ThrowException(ret.Code, ret.Message);
        }

        /// <summary>
        /// 获取IIS服务器当前时间
        /// </summary>
        /// <returns></returns>
        public DateTime GetIISServerCurrentTime()
        {
            string domain = ClientGlobal.BaseAddress;
            // Instead of a JSON body, this GET carries only a sign query parameter, computed by
            // SignHelper.Sign over an empty interpolated string.
            string sign = SignHelper.Sign($"{""}");
            string url = $"{domain}/posapi/Upgrade/GetIISServerCurrentTime?&sign={sign}";
            string result = HttpUtility.Get(url, 30000);
            ApiResponse<DateTime> ret = null;
            try
            {
                // Null JSON values are skipped, leaving members at their defaults, and
                // floating-point numbers are read as decimal rather than double.
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                setting.FloatParseHandling = FloatParseHandling.Decimal;
                ret = JsonConvert.DeserializeObject<ApiResponse<DateTime>>(result, setting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, result));
            }

            if (ret.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return ret.Data;
            }
            throw ApiClientTool.ThrowException(ret.Code, ret.Message);
        }

        /// <summary>
        /// 根据传入的文件路径从服务器删除文件或目录
        /// </summary>
        public bool DeleteServerFile(string request)
        {
            string apiUrl = string.Concat(ClientGlobal.BaseAddress, "/posapi/Upgrade/DeleteServerFile");
            // The path is serialized as a JSON string literal, so a/b is posted as "a/b" with the
            // quotes, and C:\x becomes "C:\\x".
            string strParas = JsonConvert.SerializeObject(request);
            string result = HttpUtility.Post(apiUrl, strParas, 30000);
            ApiResponse<bool> ret = null;
            try
            {
                ret = JsonConvert.DeserializeObject<ApiResponse<bool>>(result);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", apiUrl, result));
            }
            if (ret.Code == (int)VelleVel.OpenApiStateEnum.Success ){
                // The bool is whatever the server put in Data; failure codes throw rather than
                // returning false.
                return ret.Data;
            }
            throw ApiClientTool.ThrowException(ret.Code, ret.Message);
        }


    }
}

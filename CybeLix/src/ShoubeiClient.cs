/*
 * Fetches a branch's Shoubei settings from the POS API. It signs the branchId parameter, sends a
 * GET request and parses the JSON envelope, then returns its Data only when Code equals Success
 * and throws otherwise.
 */
using VelleVel;
using System;
using Newtonsoft.Json;
namespace CybeLix
{
    public class ShoubeiClient
    {
        public ShoubeiBranchSetEntity GetShoubeiBranchSet(string branchId)
        {
            string baseAddress = ClientGlobal.BaseAddress;
            // The signed text must match the query string's name and value, here the single pair
            // branchId=value, so the sign and the URL have to change together.
            string s = SignHelper.Sign("" + "branchId=" + branchId);
            string url = string.Format(baseAddress + "/posapi/Shoubei/GetShoubeiBranchSet?branchId={0}&sign={1}",
               branchId, s);
            string html = HttpUtility.Get(url);
            ApiResponse<ShoubeiBranchSetEntity> result = null;
            try
            {
                JsonSerializerSettings setting = new JsonSerializerSettings();
                setting.NullValueHandling = NullValueHandling.Ignore;
                // JSON numbers in the payload are read as decimal rather than double.
                setting.FloatParseHandling = FloatParseHandling.Decimal;
                result = JsonConvert.DeserializeObject<ApiResponse<ShoubeiBranchSetEntity>>(html, setting);
            }
            catch
            {
                throw new Exception(string.Format("Json解析错误:Url:{0},数据集:{1}", url, html));
            }
            if (result.Code == (int)VelleVel.OpenApiStateEnum.Success)
            {
                return result.Data;
            }
            else
            {
                // Any non-success code becomes an exception built from the server's code and
                // message.
                throw ApiClientTool.ThrowException(result.Code, result.Message);
            }
        }

    }
}

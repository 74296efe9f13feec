/*
 * Serializes any object to JSON with Json.NET and can encrypt that text with a fixed key through
 * DecryUtil. It returns the resulting UTF-8 bytes in a new MemoryStream positioned at zero.
 */
using System.Text;
using System.IO;

using TellaVan.Model;

using Newtonsoft.Json;


namespace TellaVan
{
    /// <summary>
    /// 系统默认工具类
    /// </summary>
    public class GlobalUtil
    {
        /// <summary>
        /// 把对象序列化为Json数据
        /// </summary>
        /// <param name="obj">被序列化的对象</param>
        /// <param name="isEncry">是否加密，默认为加密</param>
        /// <returns>返回Json对象的流</returns>
        public static Stream ObjToJsonStream(object obj, bool isEncry=true)
        {
            string str = JsonConvert.SerializeObject(obj);
            string strEncry = "";
            // Encryption is on by default, so pass false to get the readable JSON bytes.
            if (isEncry) strEncry = DecryUtil.EncryPBString(str, "ENCRYPTION_KEY_PLACEHOLDER");
            else strEncry = str;
            return new MemoryStream(Encoding.UTF8.GetBytes(strEncry));

        }
        
    }
}

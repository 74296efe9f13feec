using System.Collections.Generic;

namespace CybeLix
{
    /// <summary>
    /// 客户端版本信息
    /// </summary>
    public class ClientPosInfo
    {
        /// <summary>
        /// 客户端版本
        /// </summary>
        public string ClientVersion { get; set; }

        /// <summary>
        /// 文件Key，Md5文件
        /// Value 上传文件的签名
        /// </summary>
        public Dictionary<string, string> HashTable { get; set; }
    }
}

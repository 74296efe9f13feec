using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace CybeLix
{
    /// <summary>
    /// 获取会员学校请求结果
    /// </summary>
    public class YsEducationsResult
    {
        /// <summary>
        /// 数据users对应ID
        /// </summary>
        public string key { get; set; }
        /// <summary>
        /// 关联的额外信息
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 学校名称
        /// </summary>
        public string value { get; set; }
    }
}

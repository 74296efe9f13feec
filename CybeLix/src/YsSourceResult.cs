using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace CybeLix
{
    /// <summary>
    /// 获取会员来源请求结果
    /// </summary>
    public class YsSourceResult
    {
        /// <summary>
        /// 会员来源Id
        /// </summary>
        public string key { get; set; }
        /// <summary>
        /// 额外信息
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 会员来源
        /// </summary>
        public string value { get; set; }
    }
}

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace CybeLix
{
    /// <summary>
    /// 获取会员权益类型请求结果
    /// </summary>
    public class YsRightsResult
    {
        /// <summary>
        /// 会员权益类型Id，对应users表的key值
        /// </summary>
        public string key { get; set; }
        /// <summary>
        /// type额外信息（可以添加会员类别对应可以参与的会员权益）
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 会员权益类型
        /// </summary>
        public string value { get; set; }
    }
}

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace CybeLix
{
    /// <summary>
    /// 获取会员婚姻状况请求结果
    /// </summary>
    public class YsMarrysResult
    {
        /// <summary>
        /// 数据与users对应ID
        /// </summary>
        public string key { get; set; }
        /// <summary>
        /// 关联额外数据
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 婚姻等级
        /// </summary>
        public string value { get; set; }

    }
}

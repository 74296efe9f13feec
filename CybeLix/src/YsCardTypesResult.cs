using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace CybeLix
{
    /// <summary>
    /// 获取会员卡类型请求结果
    /// </summary>
    public class YsCardTypesResult
    {
        /// <summary>
        /// 会员卡类型Id
        /// </summary>
        public string key { get; set; }
        /// <summary>
        /// 额外信息（可以添加卡类型对应可以打折商品类型等关联数据）
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 会员卡类型
        /// </summary>
        public string value { get; set; }
    }
}

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CybeLix
{
    /// <summary>
    /// 限用商品
    /// </summary>
    public class VipConsumeItemEntity
    {
        /// <summary>
        /// 会员
        /// </summary>
        public string VipId { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        public string ItemId { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string ItemName { get; set; }

        /// <summary>
        /// 总消费次数
        /// </summary>
        public string TotalCounter { get; set; }

        /// <summary>
        /// 已消费次数
        /// </summary>
        public string UsedCounter { get; set; }

        /// <summary>
        /// 剩余次数
        /// </summary>
        public string RemainCounter { get; set; }

        /// <summary>
        /// 开始日期
        /// </summary>
        public string BeginDate { get; set; }

        /// <summary>
        /// 结束日期
        /// </summary>
        public string EndDate { get; set; }
    }
}

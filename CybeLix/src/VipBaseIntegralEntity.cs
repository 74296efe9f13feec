using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CybeLix
{
    /// <summary>
    /// 会员基础积分设置
    /// </summary>
    public class VipBaseIntegralEntity
    {
        /// <summary>
        /// 流水号
        /// </summary>
        public double FlowId { get; set; }

        /// <summary>
        /// 积分规则类型
        /// </summary>
        public string IntegralRangeType { get; set; }

        /// <summary>
        /// 积分规则编码
        /// </summary>
        public string IntegralRangeCode { get; set; }

        /// <summary>
        /// 消费金额单位
        /// </summary>
        public double ConsAmt { get; set; }

        /// <summary>
        /// 获得积分数
        /// </summary>
        public double IntegralScore { get; set; }

        /// <summary>
        /// 会员类型
        /// </summary>
        public string VipClsId { get; set; }

        /// <summary>
        /// 门店编码
        /// </summary>
        public string BranchId { get; set; }
    }
}

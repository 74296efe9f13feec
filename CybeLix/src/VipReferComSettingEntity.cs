/*
 * Referral commission setting with a double FlowId and an integer ReferSeries.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CybeLix
{
    /// <summary>
    /// 会员推荐佣金设置
    /// </summary>
    public class VipReferComSettingEntity
    {

        public double FlowId { get; set; }

        public int ReferSeries { get; set; }

        /// <summary>
        /// The rate is held as text and must be parsed before any arithmetic.
        /// </summary>
        public string IntegralComRate { get; set; }
    }
}

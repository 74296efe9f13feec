using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace CybeLix
{
    /// <summary>
    /// 赠品兑换
    /// </summary>
    public class IntegralExchangeRequest
    {
        /// <summary>
        /// 门店编码
        /// </summary>
        public string BranchId { get; set; }

        /// <summary>
        /// 会员id
        /// </summary>
        public string VipId { get; set; }

        /// <summary>
        /// 会员积分数
        /// </summary>
        public double Integral { get; set; }

        /// <summary>
        /// 操作员编码
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 积分兑换赠品列表
        /// </summary>
        public List<IntegralExchangeEntryEntity> GiftList { get; set; }

        /// <summary>
        /// 是否ys积分兑换
        /// </summary>
        public bool IsYs { get; set; }


        /// <summary>
        /// Key passed through to the cloud membership platform. Like the other properties it is
        /// serialized under its own name, so it keeps its lower-case spelling for the JSON field.
        /// </summary>
        public string loginKey { get; set; }

    }
}

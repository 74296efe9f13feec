using System;

namespace CybeLix
{
    /// <summary>
    /// A spend-threshold gift row, for example spending 100 gives a present of 10.
    /// </summary>
    public class VipFullSettlePresentAmtEntity
    {
        /// <summary>
        /// 流水号
        /// </summary>
        public int FlowId { get; set; }

        /// <summary>
        /// 会员类型编号
        /// </summary>
        public string VipClsId { get; set; }

        /// <summary>
        /// 满足金额
        /// </summary>
        public double FullSettleAmt { get; set; }

        /// <summary>
        /// 增送金额
        /// </summary>
        public double PresentAmt { get; set; }

        /// <summary>
        /// Func is used with the same name on several member entities.
        /// </summary>
        public string Func { get; set; }
    }
}

namespace CybeLix
{
    /// <summary>
    /// Ids packs several order numbers into one string. Flag codes are strings: 0 not shipped, 1
    /// shipped, 3 delivered, 4 completed, 5 refund requested.
    /// </summary>
    public class UpdateOnlineStatusRequest
    {
        /// <summary>
        /// 单据编号列表
        /// </summary>
        public string Ids { get; set; }

        /// <summary>
        /// 标记，3已配送1已出货4已完成  0 未发货 5 申请退单
        /// </summary>
        public string Flag { get; set; }

        /// <summary>
        /// 门店号
        /// </summary>
        public string BranchMo { get; set; }

        /// <summary>
        /// 班组号
        /// </summary>
        public string DutyTime { get; set; }

        /// <summary>
        /// 收银机号
        /// </summary>
        public string PosId { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        public string OperId { get; set; }
    }
}

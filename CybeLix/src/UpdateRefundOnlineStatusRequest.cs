namespace CybeLix
{
    /// <summary>
    /// Same as UpdateOnlineStatusRequest but without OperId. The refund update therefore records no
    /// operator.
    /// </summary>
    public class UpdateRefundOnlineStatusRequest
    {
        /// <summary>
        /// 单据编号列表
        /// </summary>
        public string Ids { get; set; }

        /// <summary>
        /// 标记，3已配送1已出货4已完成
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

    }
}

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// 云收单应答 (Km_UnionPayysds): 消费
    /// </summary>
    public class YSDSPayReslutInfo
    {
        public string resultCode { get; set; }
        public string resultMessage { get; set; }
        public string batchNo { get; set; }
        public string cposOrderId { get; set; }
        public string itpOrderId { get; set; }
        public string referNo { get; set; }
        public string orderStatus { get; set; }
    }

    /// <summary>
    /// 退货
    /// </summary>
    public class YSDSRefundReslutInfo
    {
        public string resultCode { get; set; }
        public string resultMessage { get; set; }
        public string batchNo { get; set; }
        public string itpOrderId { get; set; }
        public string refundStatus { get; set; }
    }

    /// <summary>
    /// 撤消
    /// </summary>
    public class YSDSReCallReslutInfo : YSDSRefundReslutInfo
    {
        public string cposOrderId { get; set; }
    }

    /// <summary>
    /// 签到
    /// </summary>
    public class YSDSSignInReslutInfo
    {
        public string resultCode { get; set; }
        public string resultMessage { get; set; }
        public string batchNo { get; set; }
    }

    /// <summary>
    /// 消费查询
    /// </summary>
    public class YSDSSearchReslutInfo
    {
        public string resultCode { get; set; }
        public string resultMessage { get; set; }
        public string orderStatus { get; set; }
    }

    /// <summary>
    /// 退货查询
    /// </summary>
    public class YSDSRefundQuerReslutInfo
    {
        public string resultCode { get; set; }
        public YSDSRefundDetail refundsDetailList { get; set; }
    }

    public class YSDSRefundDetail
    {
        public string refundStatus { get; set; }
        public string errorDesc { get; set; }
    }
}

namespace talmenex.Km_UnionPayAll
{
    /// <summary>
    /// 消费应答 (Km_UnionPaynys)
    /// </summary>
    public class NYSPayReslutInfo
    {
        public string respCode { get; set; }
        public string respDesc { get; set; }
        /// <summary>
        /// 支付状态 1待支付 2成功 3失败 4已关闭
        /// </summary>
        public string paySt { get; set; }
        public string orgOrderNo { get; set; }
        public string orderNo { get; set; }
        public string bankOrderNo { get; set; }
    }

    /// <summary>
    /// 退货/撤消应答 (Km_UnionPaynys)
    /// </summary>
    public class NYSReturnReslutInfo
    {
        public string respCode { get; set; }
        public string respDesc { get; set; }
    }

    /// <summary>
    /// 查询应答 (Km_UnionPaynys)
    /// </summary>
    public class NYSSearchReslutInfo
    {
        public string respCode { get; set; }
        public string respDesc { get; set; }
        public string paySt { get; set; }
        public string orgOrderNo { get; set; }
        public string orderNo { get; set; }
        public string bankOrderNo { get; set; }
        /// <summary>
        /// 交易金额(分)
        /// </summary>
        public string transAmt { get; set; }
    }
}

namespace talmenex
{
    /// <summary>
    /// 支付/退货/查询参数 (Pay_Main/Return_Main → Pay_Detail/Return_Detail → Pay_Search/Return_Search)
    /// </summary>
    public class PayParameter
    {
        /// <summary>
        /// 查询次数 (zero-based poll index)
        /// </summary>
        public int TryCount { get; set; }
        /// <summary>
        /// 交易订单号
        /// </summary>
        public string OrderNo { get; set; }
        /// <summary>
        /// 交易日期
        /// </summary>
        public string OrderDate { get; set; }
        /// <summary>
        /// 支付码类型
        /// </summary>
        public string CodeType { get; set; }
        /// <summary>
        /// 原交易订单号
        /// </summary>
        public string origi_order_no { get; set; }
        public string ext1 { get; set; }
        public string ext3 { get; set; }
        public string ext4 { get; set; }
        public string ext5 { get; set; }
        /// <summary>
        /// 交易类型: 支付 / 退货
        /// </summary>
        public NumPayType PayType { get; set; }
    }
}

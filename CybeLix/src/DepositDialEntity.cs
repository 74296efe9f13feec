namespace CybeLix
{
    /// <summary>
    /// 定金明细
    /// </summary>
    public class DepositDialEntity
    {
        /// <summary>
        /// 编号
        /// </summary>
        public string FlowId { get; set; }
        /// <summary>
        /// 定金项口编号
        /// </summary>
        public string DepositUniquenessStr { get; set; }
        /// <summary>
        /// 序号
        /// </summary>
        public int Sequence { get; set; }
        /// <summary>
        /// 商品代码
        /// </summary>
        public string ItemId { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public double ActualQty { get; set; }

        /// <summary>
        /// 销售价单价
        /// </summary>
        public double ActualPrice { get; set; }
        /// <summary>
        /// 销售金额
        /// </summary>
        public double SubAmt { get; set; }
    }
}

namespace CybeLix
{
    /**
     * 批号单据关联表
     */
    public class BatchVoucherRelation
    {
        /// <summary>
        /// 单据编号
        /// </summary>
        public string SheetId { get; set; }
        /// <summary>
        /// 商品代码
        /// </summary>
        public string ItemId { get; set; }

        /// <summary>
        /// 序列号
        /// </summary>
        public int Sequence { get; set; }

        /// <summary>
        /// 批号流水
        /// </summary>
        public double BatchFlowId { get; set; }
        /// <summary>
        /// 批号号码
        /// </summary>
        public string BatchNumber { get; set; }

        /// <summary>
        /// 商品数量
        /// </summary>
        public double ActualQty { get; set; }
        /// <summary>
        /// 价格
        /// </summary>
        public double ActualPrice { get; set; }
    }
}

namespace JalnoVo
{
    /// <summary>
    /// 批次号
    /// </summary>
    public class BatchVoucher
    {
        /// <summary>
        /// 进货批次流水号
        /// </summary>
        public double BatchFLowId { get; set; }

        /// <summary>
        /// 批次号
        /// </summary>
        public string BatchNumber { get; set; }

        /// <summary>
        /// 供应商
        /// </summary>
        public string SupplierId { get; set; }

        /// <summary>
        /// 批次号成本价
        /// </summary>
        public double CostPrice { get; set; }

        /// <summary>
        /// 批次可用库存
        /// </summary>
        public double StockQty { get; set; }

        /// <summary>
        /// 可选择的数量
        /// </summary>
        public double CanSelectQty { get; set; }

        /// <summary>
        /// 被选中的数量
        /// </summary>
        public double SelectedQty { get; set; }
    }
}

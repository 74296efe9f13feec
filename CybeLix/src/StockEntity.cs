namespace CybeLix
{
    /// <summary>
    /// 门店库存
    /// 参见BRANCH_STOCK（门店库存表）
    /// </summary>
    public class StockEntity
    {
        #region 变量

        /// <summary>
        /// 门店编码
        /// </summary>
        public string BranchId { get; set; }

        /// <summary>
        /// 门店名称
        /// </summary>
        public string BranchName { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        public string ItemId { get; set; }

        /// <summary>
        /// 商品助记码
        /// </summary>
        public string MnemonicCode { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string ItemName { get; set; }

        /// <summary>
        /// 商品条码
        /// </summary>
        public string ItemBarcode { get; set; }

        /// <summary>
        /// 库存数量
        /// </summary>
        public double StockQty { get; set; }

        /// <summary>
        /// 允许负库存
        /// </summary>
        public string StockNegative { get; set; }

        #endregion
    }
}

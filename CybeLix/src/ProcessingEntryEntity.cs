namespace CybeLix
{
    /// <summary>
    /// BOM单明细
    /// </summary>
    public class ProcessingEntryEntity
    {

        /// <summary>
        /// 单据编号
        /// </summary>
        public string SheetId { get; set; }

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
        public double ProcessingQty { get; set; }
        /// <summary>
        /// 单位价格
        /// </summary>
        public double RetailPrice { get; set; }
        /// <summary>
        /// 标志
        /// </summary>
        public string Flag { get; set; }

    }
}

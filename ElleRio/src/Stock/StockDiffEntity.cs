using System.Runtime.Serialization;

namespace ElleRio.Stock
{
    /// <summary>
    /// 库存盘点差异
    /// </summary>
    [DataContract]
    public class StockDiffEntity
    {
        /// <summary>
        /// 分店代码
        /// </summary>
        [DataMember]
        public string BranchId { get; set; }

        /// <summary>
        /// 分店名称
        /// </summary>
        [DataMember]
        public string BranchName { get; set; }

        /// <summary>
        /// 品号
        /// </summary>
        [DataMember]
        public string ItemId { get; set; }

        /// <summary>
        /// 品名
        /// </summary>
        [DataMember]
        public string ItemName { get; set; }

        /// <summary>
        /// 店铺库存数
        /// </summary>
        [DataMember]
        public double ShopStockQty { get; set; }

        /// <summary>
        /// SAP库存数
        /// </summary>
        [DataMember]
        public double SAPStockQty { get; set; }

        /// <summary>
        /// 差异库存数
        /// </summary>
        [DataMember]
        public double DiffStockQty { get; set; }
    }
}

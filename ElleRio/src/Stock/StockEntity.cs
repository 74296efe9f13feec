using System;
using System.Runtime.Serialization;

namespace ElleRio.Stock
{
    /// <summary>
    /// 库存
    /// </summary>
    [DataContract]
    public class StockEntity
    {
        /// <summary>
        /// 分店代号(String)
        /// </summary>
        [DataMember]
        public string BranchId { get; set; }

        /// <summary>
        /// 分店名称(String)
        /// </summary>
        [DataMember]
        public string BranchName { get; set; }

        /// <summary>
        /// 品号(String)
        /// </summary>
        [DataMember]
        public string ItemId { get; set; }

        /// <summary>
        /// 品名(String)
        /// </summary>
        [DataMember]
        public string ItemName { get; set; }

        /// <summary>
        /// 单位名称(String)
        /// </summary>
        [DataMember]
        public string UnitName { get; set; }

        /// <summary>
        /// 条码(String)
        /// </summary>
        [DataMember]
        public string ItemBarcode { get; set; }

        /// <summary>
        /// 库存数(Number)
        /// </summary>
        [DataMember]
        public double StockQty { get; set; }

        /// <summary>
        /// 款式季节(String)
        /// </summary>
        [DataMember]
        public string ClothingSeason { get; set; }
    }
}

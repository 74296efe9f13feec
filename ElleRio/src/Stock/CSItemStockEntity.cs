using System;
using System.Runtime.Serialization;

namespace ElleRio.Stock
{
    /// <summary>
    /// 商品库存（颜色、尺码）
    /// </summary>
    [DataContract]
    public class CSItemStockEntity
    {
        /// <summary>
        /// 按Order by历史单号的Index，从1开始，每次加1，用于客户端设置Sequence序号
        /// </summary>
        [DataMember]
        public int OrderNum { get; set; }//(Int)

        /// <summary>
        /// 分店代号
        /// </summary>
        [DataMember]
        public string BranchId { get; set; }//(String)

        /// <summary>
        /// 分店名称
        /// </summary>
        [DataMember]
        public string BranchName { get; set; }//(String)

        /// <summary>
        /// 品号
        /// </summary>
        [DataMember]
        public string ItemId { get; set; }//(String)

        /// <summary>
        /// 品名
        /// </summary>
        [DataMember]
        public string ItemName { get; set; }//(String)

        /// <summary>
        /// 单位名称
        /// </summary>
        [DataMember]
        public string UnitName { get; set; }//(String)

        /// <summary>
        /// 条码
        /// </summary>
        [DataMember]
        public string ItemBarcode { get; set; }//(String)

        /// <summary>
        /// 颜色代号
        /// </summary>
        [DataMember]
        public string  ColorId { get; set; }//(String)

        /// <summary>
        /// 颜色名称
        /// </summary>
        [DataMember]
        public string  ColorName { get; set; }//(String)

        /// <summary>
        /// 尺码代号
        /// </summary>
        [DataMember]
        public string  SizeId { get; set; }//(String)

        /// <summary>
        /// 尺码名称
        /// </summary>
        [DataMember]
        public string  SizeName { get; set; }//(String)

        /// <summary>
        /// 库存数
        /// </summary>
        [DataMember]
        public double StockQty { get; set; }//(Number)

        /// <summary>
        /// 款式季节
        /// </summary>
        [DataMember]
        public string  ClothingSeason { get; set; }//(String)
    }
}

using System.Runtime.Serialization;

namespace ElleRio.Sheet
{
    /// <summary>
    /// One component line of an assembly or disassembly sheet. SheetId ties it to its
    /// CombineSplitEntity header. Factor is the quantity per item group, given separately from
    /// Quantity. Both are doubles, so fractional amounts pass through unchanged.
    /// </summary>
    [DataContract]
    public class CombineSplitEntryEntity
    {
        /// <summary>
        /// 单号
        /// </summary>
        [DataMember]
        public string SheetId { get; set; }

        /// <summary>
        /// 品号
        /// </summary>
        [DataMember]
        public string ItemCode { get; set; }

        /// <summary>
        /// 仓库
        /// </summary>
        [DataMember]
        public string WhsCode { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        [DataMember]
        public double Quantity { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        [DataMember]
        public string Comments { get; set; }

        /// <summary>
        /// 商品组数量
        /// </summary>
        [DataMember]
        public double Factor { get; set; }
    }
}

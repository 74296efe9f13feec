using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
namespace ElleRio.Sheet
{
    /// <summary>
    /// Header of an assembly or disassembly sheet. CombineSplitFlag decides the direction: the
    /// header item is built from the detail lines, or broken into them. The header has its own
    /// ItemCode, Quantity and WhsCode, and each line has its own warehouse. Details is a List that
    /// may arrive null or empty, so callers should check it before looping.
    /// </summary>
    [DataContract]
    public class CombineSplitEntity
    {
        /// <summary>
        /// 店铺编号
        /// </summary>
        [DataMember]
        public string BranchId { get; set; }

        /// <summary>
        /// 拆卸标志（拆卸/组合）
        /// </summary>
        [DataMember]
        public string CombineSplitFlag { get; set; }

        /// <summary>
        /// 单号
        /// </summary>
        [DataMember]
        public string SheetID { get; set; }

        /// <summary>
        /// 单据日期
        /// </summary>
        [DataMember]
        public DateTime OperDate { get; set; }

        /// <summary>
        /// 操作人姓名
        /// </summary>
        [DataMember]
        public string OperName { get; set; }

        /// <summary>
        /// 品号
        /// </summary>
        [DataMember]
        public string ItemCode { get; set; }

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
        /// 仓库
        /// </summary>
        [DataMember]
        public string WhsCode { get; set; }

        /// <summary>
        /// 单据详细记录集合
        /// </summary>
        [DataMember]
        public List<CombineSplitEntryEntity> Details { get; set; }
    }
}

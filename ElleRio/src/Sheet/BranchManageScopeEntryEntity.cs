using System;
using System.Runtime.Serialization;

namespace ElleRio.Sheet
{
    /// <summary>
    /// One item line of a manage scope sheet. ScopeId must match the Id of its
    /// BranchManageScopeEntity header. Func is set on each line separately, so lines can be added
    /// or removed without changing the header.
    /// </summary>
    [DataContract]
    public class BranchManageScopeEntryEntity
    {
        /// <summary>
        /// 流水号
        /// </summary>
        [DataMember]
        public string FlowId { get; set; }
        /// <summary>
        /// 单号（VARCHAR）
        /// </summary>
        [DataMember]
        public string ScopeId { get; set; }
        /// <summary>
        /// 品号（VARCHAR）
        /// </summary>
        [DataMember]
        public string ItemId { get; set; }
        /// <summary>
        ///  A-更改 D-删除 N-新增（CHAR）
        /// </summary>
        [DataMember]
        public string Func { get; set; }

    }
}

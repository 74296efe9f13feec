using System;
using System.Runtime.Serialization;

namespace ElleRio.Sheet
{
    /// <summary>
    /// Header of a branch manage scope sheet, keyed by Id. Its lines point back to it through
    /// BranchManageScopeEntryEntity.ScopeId. Func marks whether the sheet is new, changed or
    /// deleted, so a receiver must read Func before applying the other fields. OperDate is sent as
    /// a string, not a DateTime.
    /// </summary>
    [DataContract]
    public class BranchManageScopeEntity
    {
        /// <summary>
        /// 单号（VARCHAR）
        /// </summary>
        [DataMember]
        public string Id { get; set; }
        /// <summary>
        /// 名称（VARCHAR）
        /// </summary>
        [DataMember]
        public string Name { get; set; }
        /// <summary>
        /// 操作员代号（VARCHAR）
        /// </summary>
        [DataMember]
        public string OperId { get; set; }
        /// <summary>
        /// 制单日期（TIMESTAMP）
        /// </summary>
        [DataMember]
        public string OperDate { get; set; }
        /// <summary>
        /// 操作机构代号（VARCHAR）
        /// </summary>
        [DataMember]
        public string OperBranchId { get; set; }
        /// <summary>
        /// 备注（VARCHAR）
        /// </summary>
        [DataMember]
        public string Memo { get; set; }
        /// <summary>
        /// A-更改 D-删除 N-新增（CHAR）
        /// </summary>
        [DataMember]
        public string Func { get; set; }
    }
}

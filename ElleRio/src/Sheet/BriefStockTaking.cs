using System;
using System.Runtime.Serialization;

namespace ElleRio.Sheet
{
    /// <summary>
    /// 盘点单
    /// </summary>
    [DataContract]
    public class BriefStockTaking
    {
        /// <summary>
        /// 单号(string, 18), not null, unique
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// 单别(string, 4), not null
        /// </summary>
        [DataMember]
        public string Type { get; set; }

        /// <summary>
        /// 机构代号(string, 4), not null
        /// </summary>
        [DataMember]
        public string BranchId { get; set; }

        /// <summary>
        /// 操作员代号(string, 4), not null
        /// </summary>
        [DataMember]
        public string OperId { get; set; }

        /// <summary>
        /// 制单日期(datetime, none), not null
        /// </summary>
        [DataMember]
        public string OperDate { get; set; }

        /// <summary>
        /// 操作机构代号(string, 4)
        /// </summary>
        [DataMember]
        public string OperBranchId { get; set; }

        /// <summary>
        /// 点货或审核日期(datetime)
        /// </summary>
        [DataMember]
        public string ApproveDate { get; set; }

        /// <summary>
        /// 点货或审核员(string, 4)
        /// </summary>
        [DataMember]
        public string ApproveOper { get; set; }

        /// <summary>
        /// 审核标志　?	０未审核１已审核（cApproveflag）
        /// </summary>
        [DataMember]
        public string ApproveFlag { get; set; }

        /// <summary>
        /// 阶段标志 ?	０未完１已完（cStgId01）
        /// </summary>
        [DataMember]
        public string StageId { get; set; }

        /// <summary>
        /// 备注(string, 255)
        /// </summary>
        [DataMember]
        public string Memo { get; set; }
    }
}

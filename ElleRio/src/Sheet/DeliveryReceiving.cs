using System;
using System.Runtime.Serialization;

namespace ElleRio.Sheet
{
    /// <summary>
    /// Flat record of a receiving sheet, with dates held as strings. IOFlag gives the direction of
    /// goods. ApproveFlag and StageId are single-character flags: 0 means not approved or not
    /// finished, and 1 means approved or finished. Id has a maximum length of 18 and must be
    /// unique. BranchId and DCBranchId have a maximum length of 4.
    /// </summary>
    [DataContract]
    public class DeliveryReceiving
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
        /// 收发标志(string, 1), not null
        /// </summary>
        [DataMember]
        public string IOFlag { get; set; }

        /// <summary>
        /// 机构代号(string, 4), not null
        /// </summary>
        [DataMember]
        public string BranchId { get; set; }

        /// <summary>
        /// 配送店代号(string, 4)
        /// </summary>
        [DataMember]
        public string DCBranchId { get; set; }

        /// <summary>
        /// 单号
        /// </summary>
        [DataMember]
        public string VoucherId { get; set; }

        /// <summary>
        /// 金额(number, none), not null
        /// </summary>
        [DataMember]
        public double Amount { get; set; }

        /// <summary>
        /// 操作员代号(string, 4), not null
        /// </summary>
        [DataMember]
        public string OperId { get; set; }

        /// <summary>
        /// 制单日期(date, none), not null
        /// </summary>
        [DataMember]
        public string OperDate { get; set; }

        /// <summary>
        /// 操作机构代号(string, 4)
        /// </summary>
        [DataMember]
        public string OperBranchId { get; set; }

        /// <summary>
        /// 出货或审核员(string, 4)
        /// </summary>
        [DataMember]
        public string ApproveOper { get; set; }

        /// <summary>
        /// 出货或审核日期(date, none)
        /// </summary>
        [DataMember]
        public string ApproveDate { get; set; }

        /// <summary>
        /// 审核标志?	０未审核１已审核（cApproveflag）
        /// </summary>
        [DataMember]
        public string ApproveFlag { get; set; }

        /// <summary>
        /// 阶段标志?	０未完１已完（cStgId01）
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

using System;
using System.Runtime.Serialization;

namespace ElleRio.Stock
{
    /// <summary>
    /// 库存调整记录
    /// </summary>
    [DataContract]
    public class StockAdjust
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
        /// 收发标志(string, 1), not null
        /// </summary>
        [DataMember]
        public string IOFlag { get; set; }

        /// <summary>
        /// 原因０其他１商品报损２赠送广告（cStockAdjustReason）
        /// </summary>
        [DataMember]
        public string Reason { get; set; }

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
        /// 点货或审核员(string, 4)
        /// </summary>
        [DataMember]
        public string ApproveOper { get; set; }

        /// <summary>
        /// 点货或审核日期(date, none)
        /// </summary>
        [DataMember]
        public string ApproveDate { get; set; }

        /// <summary>
        /// 审核标志?0未审核１已审核（cApproveflag）
        /// </summary>
        [DataMember]
        public string ApproveFlag { get; set; }

        /// <summary>
        /// 阶段标志０未完１已完（cStgId01）
        /// </summary>
        [DataMember]
        public string StageId { get; set; }

        /// <summary>
        /// 备注(string, 255)
        /// </summary>
        [DataMember]
        public string Memo { get; set; }

        /// <summary>
        /// 原因细项试用于报损（cSARStock）
        /// </summary>
        [DataMember]
        public string IOReason { get; set; }
    }
}

using System;
using System.Runtime.Serialization;

namespace ElleRio.Sheet
{
    /// <summary>
    /// Flat record of a return sheet. Unlike DeliveryReceiving, it adds ReasonId and DeliveryState.
    /// ApproveFlag, DeliveryState and StageId are separate string flags, and the shown code does
    /// not tie them together. Dates are strings. Id has a maximum length of 18 and must be unique.
    /// BranchId and DCBranchId have a maximum length of 4.
    /// </summary>
    [DataContract]
    public class DeliveryReturning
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
        //配送机构代号(string, 4)
        /// </summary>
        [DataMember]
        public string DCBranchId { get; set; }

        /// <summary>
        //单号(string, 18)
        /// </summary>
        [DataMember]
        public string VoucherId { get; set; }

        /// <summary>
        //退货原因
        /// </summary>
        [DataMember]
        public string ReasonId { get; set; }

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
        /// 制单日期(datetime, none)	not null
        /// </summary>
        [DataMember]
        public string OperDate { get; set; }

        /// <summary>
        //操作机构代号			
        /// </summary>
        [DataMember]
        public string OperBranchId { get; set; }

        /// <summary>
        //点货或审核员			
        /// </summary>
        [DataMember]
        public string ApproveOper { get; set; }

        /// <summary>
        //点货或审核日期			
        /// </summary>
        [DataMember]
        public string ApproveDate { get; set; }

        /// <summary>
        //审核标志
        /// </summary>
        [DataMember]
        public string ApproveFlag { get; set; }

        /// <summary>
        //出货状态
        /// </summary>
        [DataMember]
        public string DeliveryState { get; set; }

        /// <summary>
        //阶段标志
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

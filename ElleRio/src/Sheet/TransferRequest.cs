/*
 * Transfer request header naming a source BranchId and a DestBranchId, with operator, approval,
 * effect and validity fields. Every member except Amount is a string, so OperDate, ApproveDate and
 * ValidityDate hold whatever text format the sender uses.
 */
using System;
using System.Runtime.Serialization;
namespace ElleRio.Sheet
{
    [DataContract]
    public class TransferRequest
    {
        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public string Type { get; set; }
        [DataMember]
        public string BranchId { get; set; }
        [DataMember]
        public string DestBranchId { get; set; }
        /// <summary>
        /// The only numeric member; it reads as 0 when absent.
        /// </summary>
        [DataMember]
        public double Amount { get; set; }
        [DataMember]
        public string OperId { get; set; }
        [DataMember]
        public string OperDate { get; set; }
        [DataMember]
        public string OperBranchId { get; set; }
        [DataMember]
        public string ApproveOper { get; set; }
        [DataMember]
        public string ApproveDate { get; set; }
        /// <summary>
        /// ApproveFlag and EffectFlag are independent strings, and no member ties one to the other.
        /// </summary>
        [DataMember]
        public string ApproveFlag { get; set; }
        [DataMember]
        public string StageId { get; set; }
        [DataMember]
        public string SalesMan { get; set; }
        [DataMember]
        public string DocumentSummaryId { get; set; }
        [DataMember]
        public string EffectFlag { get; set; }
        [DataMember]
        public string ValidityDate { get; set; }
        [DataMember]
        public string Memo { get; set; }

    }
}

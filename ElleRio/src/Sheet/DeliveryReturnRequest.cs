/*
 * Delivery return request header with operator, approval, validity, effect and cancellation
 * fields, plus BranchId and DCBranchId. Every member except Amount is a string, so dates and flags
 * arrive as unparsed text.
 */
using System;
using System.Runtime.Serialization;

namespace ElleRio.Sheet
{
    [DataContract]
    public class DeliveryReturnRequest
    {
        [DataMember]
        public string SalesMan { get; set; }
        [DataMember]
        public string OperId { get; set; }
        [DataMember]
        public string OperDate { get; set; }
        [DataMember]
        public string OperBranchId { get; set; }
        [DataMember]
        public string DocumentSummaryId { get; set; }
        [DataMember]
        public string Type { get; set; }
        [DataMember]
        public string Id { get; set; }
        /// <summary>
        /// The only numeric member; an omitted value deserializes as 0.
        /// </summary>
        [DataMember]
        public double Amount { get; set; }
        [DataMember]
        public string VoucherId { get; set; }
        [DataMember]
        public string Memo { get; set; }
        [DataMember]
        public string StageId { get; set; }
        [DataMember]
        public string ApproveOper { get; set; }
        [DataMember]
        public string ApproveDate { get; set; }
        [DataMember]
        public string ApproveFlag { get; set; }
        /// <summary>
        /// Stored as text like the other dates, so no comparison with OperDate happens here.
        /// </summary>
        [DataMember]
        public string ValidityDate { get; set; }
        [DataMember]
        public string BranchId { get; set; }
        [DataMember]
        public string EffectFlag { get; set; }
        /// <summary>
        /// CancelOper, CancelReason and CancelDate are three separate strings; this type does not
        /// require them to be set together.
        /// </summary>
        [DataMember]
        public string CancelOper { get; set; }
        [DataMember]
        public string CancelReason { get; set; }
        [DataMember]
        public string CancelDate { get; set; }
        /// <summary>
        /// A string key held beside the free-text CancelReason; the two are not kept in step here.
        /// </summary>
        [DataMember]
        public string ReasonId { get; set; }
        [DataMember]
        public string DCBranchId { get; set; }
    }
}

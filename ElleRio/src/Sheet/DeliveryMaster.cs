/*
 * Delivery sheet header whose ids, IOFlag, operator and approval fields all travel as strings;
 * Amount is the only numeric member. Dates such as OperDate and ApproveDate are plain text, so
 * their format is whatever the sender writes.
 */
using System;
using System.Runtime.Serialization;

namespace ElleRio.Sheet
{
    [DataContract]
    public class DeliveryMaster
    {
        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public string Type { get; set; }
        [DataMember]
        public string IOFlag { get; set; }
        [DataMember]
        public string BranchId { get; set; }
        [DataMember]
        public string DCBranchId { get; set; }
        [DataMember]
        public string VoucherId { get; set; }
        /// <summary>
        /// A double that reads as 0 when omitted.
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
        /// A free-form string; this type does not require ApproveOper or ApproveDate to be filled
        /// when it is set.
        /// </summary>
        [DataMember]
        public string ApproveFlag { get; set; }
        [DataMember]
        public string StageId { get; set; }
        [DataMember]
        public string Memo { get; set; }
    }
}

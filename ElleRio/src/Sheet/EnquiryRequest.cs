/*
 * Carries an enquiry request header as a data contract in which every property is a data member,
 * so a DataContractSerializer writes each one under its own property name and renaming a property
 * changes the serialized element name. Dates, flags and ids are plain strings, so their format and
 * allowed values are not checked here.
 */
using System;
using System.Runtime.Serialization;

namespace ElleRio.Sheet
{
    [DataContract]
    public class EnquiryRequest
    {
        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public string Type { get; set; }
        [DataMember]
        public string BranchId { get; set; }
        [DataMember]
        public string DCBranchId { get; set; }
        [DataMember]
        public string ValidityDate { get; set; }
        [DataMember]
        public string SalesMan { get; set; }
        /// <summary>
        /// Amount is a double, so an element missing on deserialization leaves it at 0 rather than
        /// null.
        /// </summary>
        [DataMember]
        public double Amount { get; set; }
        [DataMember]
        public string ReceiveStatus { get; set; }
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
        [DataMember]
        public string ApproveFlag { get; set; }
        [DataMember]
        public string EffectFlag { get; set; }
        [DataMember]
        public string CancelOper { get; set; }
        [DataMember]
        public string CancelDate { get; set; }
        [DataMember]
        public string CancelReason { get; set; }
        [DataMember]
        public string StageId { get; set; }
        [DataMember]
        public string Memo { get; set; }
    }
}

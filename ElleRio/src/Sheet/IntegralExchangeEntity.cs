/*
 * Header of an integral exchange sheet for a VIP at a branch, with TotalIntegral as the sheet
 * total; unlike the string-typed sheets, its dates are DateTime and ApproveFlag is a bool.
 */
using System;
using System.Runtime.Serialization;

namespace ElleRio.Sheet
{
    [DataContract]
    public class IntegralExchangeEntity
    {
        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public string Type { get; set; }
        [DataMember]
        public string BranchId { get; set; }
        [DataMember]
        public string VipId { get; set; }
        [DataMember]
        public double TotalIntegral { get; set; }
        [DataMember]
        public string OperId { get; set; }
        [DataMember]
        public DateTime OperDate { get; set; }
        [DataMember]
        public string OperBranchId { get; set; }
        [DataMember]
        public string ApproveOper { get; set; }
        /// <summary>
        /// DateTime is a value type, so an unset ApproveDate holds DateTime.MinValue rather than
        /// null and cannot mark an unapproved sheet by being empty.
        /// </summary>
        [DataMember]
        public DateTime ApproveDate { get; set; }
        [DataMember]
        public bool ApproveFlag { get; set; }
        [DataMember]
        public string StageId { get; set; }
        [DataMember]
        public string Memo { get; set; }
    }
}

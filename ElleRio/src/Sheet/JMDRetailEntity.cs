/*
 * A JMDRetail sheet sent as one contract: the header, its sold item lines in Details and its
 * payment lines in RetailPayDetails. Amount and SheetIntegralAmt are header totals that this class
 * stores as given and does not recompute from the lines, and BusinessDate and OperDate are
 * DateTime values that default to DateTime.MinValue when unset.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ElleRio.Sheet
{
    [DataContract]
    public class JMDRetailEntity
    {
        [DataMember]
        public string BranchId { get; set; }
        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public string Type { get; set; }
        [DataMember]
        public string VipId { get; set; }
        [DataMember]
        public string SellWay { get; set; }
        [DataMember]
        public string VoucherId { get; set; }
        [DataMember]
        public double Amount { get; set; }
        [DataMember]
        public double SheetIntegralAmt { get; set; }
        [DataMember]
        public string ShiftId { get; set; }
        [DataMember]
        public DateTime BusinessDate { get; set; }
        [DataMember]
        public string OperId { get; set; }
        [DataMember]
        public DateTime OperDate { get; set; }
        [DataMember]
        public string OperBranchId { get; set; }
        [DataMember]
        public string CrmReceiptNo { get; set; }
        [DataMember]
        public string TicketChangedFlag { get; set; }
        [DataMember]
        public string Memo { get; set; }
        /// <summary>
        /// Both lists stay null until assigned, so a reader meets null rather than an empty list
        /// for a sheet sent without lines.
        /// </summary>
        [DataMember]
        public List<JMDRetailEntryEntity> Details { get; set; }
        [DataMember]
        public List<JMDRetailPayEntity> RetailPayDetails { get; set; }
    }
}

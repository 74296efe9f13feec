/*
 * Cash-flow record for a VipId that holds several amount doubles, two int counters, and references
 * to the operator, sheet and item. Because no DataMember sets a Name, each property name as
 * written is its serialized element name and must stay unchanged to match existing data.
 */
using System;
using System.Runtime.Serialization;
namespace ElleRio.Sheet
{
    [DataContract]
    public class VipCashFlowEntity
    {
        [DataMember]
        public string VipId { get; set; }
        [DataMember]
        public double AcqtualAmt { get; set; }
        [DataMember]
        public double PayAmt { get; set; }
        /// <summary>
        /// Stored as sent; nothing here recomputes it from PayAmt or PresentAmt.
        /// </summary>
        [DataMember]
        public double BalanceAmt { get; set; }
        [DataMember]
        public double PresentAmt { get; set; }
        [DataMember]
        public string Type { get; set; }
        [DataMember]
        public string OperId { get; set; }
        [DataMember]
        public string OperDate { get; set; }
        [DataMember]
        public string BranchId { get; set; }
        [DataMember]
        public string Memo { get; set; }
        [DataMember]
        public string SheetId { get; set; }
        [DataMember]
        public string ItemId { get; set; }
        /// <summary>
        /// UseCounter and RemainCounter are plain ints, and no link between them is enforced.
        /// </summary>
        [DataMember]
        public int UseCounter { get; set; }
        [DataMember]
        public string FlowId { get; set; }
        [DataMember]
        public string TransFlag { get; set; }
        [DataMember]
        public string SalesMan { get; set; }
        /// <summary>
        /// A DateTime, while OperDate is a string, so the two times travel in different forms; an
        /// unset DutyTime is DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime DutyTime { get; set; }
        [DataMember]
        public int RemainCounter { get; set; }
        [DataMember]
        public string PayFlag { get; set; }
    }
}

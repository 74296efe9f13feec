/*
 * One sold item line of a JMDRetail sheet, joined to it by SheetId, with prices, quantities and
 * amounts held as doubles.
 */
using System.Runtime.Serialization;

namespace ElleRio.Sheet
{
    [DataContract]
    public class JMDRetailEntryEntity
    {
        [DataMember]
        public double FlowId { get; set; }
        /// <summary>
        /// Sequence is a double here, while JMDRetailPayEntity keeps its Sequence as a string.
        /// </summary>
        [DataMember]
        public double Sequence { get; set; }
        [DataMember]
        public string SheetId { get; set; }
        [DataMember]
        public string ItemId { get; set; }
        [DataMember]
        public string BranchId { get; set; }
        [DataMember]
        public double ActualPrice { get; set; }
        [DataMember]
        public double OriginalPrice { get; set; }
        [DataMember]
        public double ActualQty { get; set; }
        [DataMember]
        public string Memo { get; set; }
        /// <summary>
        /// SubAmt is stored, not computed: for 2 units at an ActualPrice of 9.5 it holds 19 only if
        /// the sender set it so.
        /// </summary>
        [DataMember]
        public double SubAmt { get; set; }
        [DataMember]
        public double IntegralAmt { get; set; }
        [DataMember]
        public string AssistantId { get; set; }
        [DataMember]
        public string PromotionFlag { get; set; }
        [DataMember]
        public string PromotionSheet { get; set; }
        [DataMember]
        public double TaxRate { get; set; }
    }
}

/*
 * Line row of a deposit; DepositEntity holds a list of these in DepositEntryList. Quantities,
 * prices, SubAmt and UnitFactor are doubles that read as 0 when missing.
 */
using System.Runtime.Serialization;
namespace ElleRio.BaseInfo
{
    public class DepositDialEntity
    {
        [DataMember]
        public string FlowId { get; set; }
        /// <summary>
        /// Shares its name pattern with DepositEntity.UniquenessStr; nothing in this type checks
        /// that the two strings match.
        /// </summary>
        [DataMember]
        public string DepositUniquenessStr { get; set; }
        [DataMember]
        public int Sequence { get; set; }
        [DataMember]
        public string ItemId { get; set; }
        [DataMember]
        public string Barcode { get; set; }
        [DataMember]
        public double ActualQty { get; set; }
        [DataMember]
        public double ActualPrice { get; set; }
        [DataMember]
        public double SubAmt { get; set; }
        [DataMember]
        public double UnitFactor { get; set; }
    }
}

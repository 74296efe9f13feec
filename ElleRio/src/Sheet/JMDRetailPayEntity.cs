/*
 * One payment line of a JMDRetail sheet, joined to it by SheetId, recording how, with what
 * currency and card, and how much was paid.
 */
using System.Runtime.Serialization;

namespace ElleRio.Sheet
{
    [DataContract]
    public class JMDRetailPayEntity
    {
        [DataMember]
        public double FlowId { get; set; }
        [DataMember]
        public string SheetId { get; set; }
        [DataMember]
        public string Sequence { get; set; }
        [DataMember]
        public string SellWay { get; set; }
        [DataMember]
        public string PayWay { get; set; }
        [DataMember]
        public string CoinId { get; set; }
        [DataMember]
        public string CardId { get; set; }
        /// <summary>
        /// ExchangeRate sits beside PayAmt, but no conversion between them happens in this class.
        /// </summary>
        [DataMember]
        public double ExchangeRate { get; set; }
        [DataMember]
        public double PayAmt { get; set; }
    }
}

/*
 * Payment line of a sheet, placed by SheetId and the int Sequence, with SellWay and PayWay as
 * string codes and CardId and CoinId as string references.
 */
using System.Runtime.Serialization;

namespace ElleRio.Sheet
{
    [DataContract]
    public class VipCardPayEntity
    {
        [DataMember]
        public string FlowId { get; set; }
        [DataMember]
        public string SheetId { get; set; }
        [DataMember]
        public int Sequence { get; set; }
        [DataMember]
        public string SellWay { get; set; }
        [DataMember]
        public string PayWay { get; set; }
        [DataMember]
        public string CardId { get; set; }
        [DataMember]
        public string CoinId { get; set; }
        /// <summary>
        /// ExchangeRate and PayAmt are separate doubles; this type does not convert PayAmt by the
        /// rate.
        /// </summary>
        [DataMember]
        public double ExchangeRate { get; set; }
        [DataMember]
        public double PayAmt { get; set; }
        [DataMember]
        public string Memo { get; set; }
    }
}

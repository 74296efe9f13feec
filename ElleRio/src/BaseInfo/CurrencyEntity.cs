/*
 * Currency record with a double ExchangeRate and an int MaxMoney; both numbers fall back to 0 when
 * absent from the serialized data.
 */
using System;
using System.Runtime.Serialization;

namespace ElleRio.BaseInfo
{
    [DataContract]
    public class CurrencyEntity
    {
        [DataMember]
        public string CurrencyId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public double ExchangeRate { get; set; }

        [DataMember]
        public int MaxMoney { get; set; }

        [DataMember]
        public string Func { get; set; }
    }
}

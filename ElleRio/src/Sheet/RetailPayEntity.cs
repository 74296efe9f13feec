/*
 * One payment row of a sale, held in RetailEntity.RetailPayDetails. It records pay way, card and
 * coin ids, exchange rate, amount, balance, integral rate and times, all as strings. Null or empty
 * text must be handled before any value is parsed for arithmetic.
 */
using System.Runtime.Serialization; 


namespace ElleRio.Sheet
{
    [DataContract]
    public class RetailPayEntity
    {
        [DataMember]
        public string FlowId
        {
            get;
            set;
        }

        [DataMember]
        public string SheetId
        {
            get;
            set;
        }

        [DataMember]
        public string Sequence
        {
            get;
            set;
        }

        [DataMember]
        public string SellWay
        {
            get; 
            set;
        }

        [DataMember]
        public string PayWay
        {
            get;
            set;
        }

        [DataMember]
        public string PayWayName
        {
            get; set; 
        }

        [DataMember]
        public string CardId
        {
            get;
            set;
        }

        [DataMember]
        public string CoinId
        {
            get;
            set;
        }

        /// <summary>
        /// Parsed under a culture that uses a comma for decimals, a rate of "7.1" becomes 71, so
        /// use invariant parsing.
        /// </summary>
        [DataMember]
        public string ExchangeRate
        {
            get;
            set; 
        }

        [DataMember]
        public string PayAmt
        {
            get;
            set; 
        }

        [DataMember]
        public string CardBalance
        {
            get;
            set;
        }

        [DataMember]
        public string Memo
        {
            get;
            set;
        }

        [DataMember]
        public string IntegralRate
        {
            get; set; 
        }

        [DataMember]
        public string PayDate { get; set; }

        /// <summary>
        /// Same name as RetailEntity.DutyTime but text, not DateTime, so one cannot be assigned to
        /// the other without a conversion.
        /// </summary>
        [DataMember]
        public string DutyTime { get; set; }

    }
}

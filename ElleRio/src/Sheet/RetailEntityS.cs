/*
 * One flat row that mixes sale-level fields (VIP, sheet, date, sell way, cashier) with item-level
 * fields. Every value, including quantity, price and amount, is a string and must be parsed before
 * any arithmetic.
 */
using System.Runtime.Serialization; 

namespace ElleRio.Sheet
{
    [DataContract]
    public class RetailEntityS
    {
        [DataMember]
        public string VipId { get; set; }  

        [DataMember]
        public string SheetId { get; set; } 

        [DataMember]
        public string OperDate { get; set; }

        [DataMember]
        public string SellWayName { get; set; } 

        [DataMember]
        public string ItemId { get; set; } 

        [DataMember]
        public string ItemName { get; set; } 

        [DataMember]
        public string ActualQty { get; set; } 

        [DataMember]
        public string ActualPrice { get; set; } 

        [DataMember]
        public string SubAmt { get; set; } 

        [DataMember]
        public string CashierName { get; set; }
    }
}

/*
 * Line row of a delivery return, linked to a sheet through the string SheetId and given an int
 * Sequence. Quantity, prices, amount and tax rate are doubles.
 */
using System.Runtime.Serialization;

namespace ElleRio.Sheet
{
    public class DeliveryReturnStockEntityEntity
    {
        [DataMember]
        public double FlowId { get; set; }
        [DataMember]
        public string SheetId { get; set; }
        [DataMember]
        public int Sequence { get; set; }
        [DataMember]
        public string ItemId { get; set; }
        [DataMember]
        public string UnitId { get; set; }
        /// <summary>
        /// ReturnQty, ActualPrice and SubAmt are stored independently; nothing here computes SubAmt
        /// from the other two.
        /// </summary>
        [DataMember]
        public double ReturnQty { get; set; }
        [DataMember]
        public double ActualPrice { get; set; }
        [DataMember]
        public double SubAmt { get; set; }
        /// <summary>
        /// Stored as given; this type does not state whether it is a fraction or a percentage.
        /// </summary>
        [DataMember]
        public double TaxRate { get; set; }
        [DataMember]
        public string Memo { get; set; }
        /// <summary>
        /// Kept beside ActualPrice, so the two values can differ on one line.
        /// </summary>
        [DataMember]
        public double RetailPrice { get; set; }
        [DataMember]
        public string PickUpType { get; set; }

    }
}

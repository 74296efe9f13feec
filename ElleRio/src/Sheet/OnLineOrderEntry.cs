/*
 * Line of an online order, linked to a header by the string SheetId. Sequence is a double, so
 * sequence values are sent as floating-point numbers.
 */
using System.Runtime.Serialization;

namespace ElleRio.Sheet
{
    public class OnLineOrderEntry
    {
        [DataMember]
        public string SheetId { get; set; }
        [DataMember]
        public double Sequence { get; set; }
        [DataMember]
        public string ItemId { get; set; }
        [DataMember]
        public string Barcode { get; set; }
        [DataMember]
        public string ItemName { get; set; }
        [DataMember]
        public string UnitId { get; set; }
        [DataMember]
        public string UnitName { get; set; }
        [DataMember]
        public string Size { get; set; }
        [DataMember]
        public double SaleQty { get; set; }
        [DataMember]
        public double OriginalPrice { get; set; }
        /// <summary>
        /// OriginalPrice, SalePrice and SaleAmt are stored independently; 2 units at 9.5 show a
        /// SaleAmt of 19 only if the sender writes it that way, because nothing here computes it.
        /// </summary>
        [DataMember]
        public double SalePrice { get; set; }
        [DataMember]
        public double SaleAmt { get; set; }
        [DataMember]
        public string Memo { get; set; }
    }
}

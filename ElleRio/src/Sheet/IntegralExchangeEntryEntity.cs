/*
 * One line of an integral exchange sheet, joined to its header by SheetId; ItemQty,
 * ItemTotalIntegral and LimitQty are stored as given, with no arithmetic or limit check in this
 * class.
 */
using System.Runtime.Serialization;

namespace ElleRio.Sheet
{
    public class IntegralExchangeEntryEntity
    {
        [DataMember]
        public string SheetId { get; set; }
        [DataMember]
        public string Sequence { get; set; }
        [DataMember]
        public string ItemId { get; set; }
        [DataMember]
        public string UnitId { get; set; }
        [DataMember]
        public double ItemQty { get; set; }
        [DataMember]
        public double ItemTotalIntegral { get; set; }
        [DataMember]
        public string Barcode { get; set; }
        [DataMember]
        public double LimitQty { get; set; }
    }
}

/*
 * One line of an integral exchange sheet: SheetId and Sequence, then item, barcode, unit, a double
 * quantity and a double total integral.
 */
namespace CybeLix
{
    public class IntegralExchangeEntryEntity
    {
        public string SheetId { get; set; }
        public string Sequence { get; set; }
        public string ItemId { get; set; }
        public string BarCode { get; set; }
        public string UnitId { get; set; }
        public double ItemQty { get; set; }
        public double ItemTotalIntegral { get; set; }
    }
}

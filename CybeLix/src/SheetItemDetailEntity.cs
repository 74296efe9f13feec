/*
 * One item row: an id, a name and a double actual quantity.
 */
namespace CybeLix
{
    public class SheetItemDetailEntity
    {
        public string ItemId { get; set; }
        public string ItemName { get; set; }
        public double ActualQty { get; set; }
    }
}

/*
 * One retail line for a member: sheet, date, sell way, item, and quantity, price and subtotal. All
 * of these are held as strings, unlike the double fields in DeliveryEntryEntity.
 */
namespace CybeLix
{
   public class RetailEntityS
    {
        public string VipId { get; set; }
        public string SheetId { get; set; }
        public string OperDate { get; set; }
        public string SellWayName { get; set; }
        public string ItemId { get; set; }
        public string ItemName { get; set; }
        public string ActualQty { get; set; }
        public string ActualPrice { get; set; }
        public string SubAmt { get; set; }
        public string CashierName { get; set; }
    }
}

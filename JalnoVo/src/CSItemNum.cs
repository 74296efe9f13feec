/*
 * Carries an item id, three id-and-name pairs and a double quantity, with no logic or validation.
 */
namespace JalnoVo
{
    public class CSItemNum
    {
        public string ItemId { get; set; }
        public string Cid { get; set; }
        public string CName { get; set; }
        public string Sid { get; set; }
        public string SName { get; set; }
        public string CSid { get; set; }
        public string CsName { get; set; }
        public double Qty { get; set; }
    }
}

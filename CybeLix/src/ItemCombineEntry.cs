/*
 * Links one ItemId to one CombineId as a single entry row.
 */
namespace CybeLix
{
    public class ItemCombineEntry
    {
        public string CombineId { get; set; }
        public string ItemId { get; set; }
    }
}

/*
 * Maps an online item's id and name to a local item id and name.
 */
namespace JalnoVo
{
    /// <summary>
    /// 线上商品映射关系
    /// </summary>
    public class EvtatixItemMap
    {
        public string EvtatixItemId { get; set; }
        public string EvtatixItemName { get; set; }
        public string ItemId { get; set; }
        public string ItemName { get; set; }
    }
}

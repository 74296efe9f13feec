namespace JalnoVo
{
    /// <summary>
    /// 商品皮重（本地 ItemTare 表的一行：FlowId, ItemId, Name, Weight）
    /// </summary>
    public class ItemTare
    {
        public double FlowId { get; set; }
        public string ItemId { get; set; }
        public string Name { get; set; }
        public string Weight { get; set; }
    }
}

namespace CybeLix
{
    /// <summary>
    /// 商品状态变更商品列表
    /// </summary>
    public class ItemStatusList
    {
        /// <summary>
        /// 编号
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 现状态
        /// （正常，停进，停发，停销，调价，淘汰 ,暂时不用）
        /// </summary>
        public string ItemStatusName { get; set; }
    }
}

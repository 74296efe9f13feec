namespace CybeLix
{
    /// <summary>
    /// 便民服务实体
    /// </summary>
    public class ServiceItemsEntity
    {
        /// <summary>
        /// 代码
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 父ID
        /// </summary>
        public string ParentId { get; set; }

        /// <summary>
        /// 价格
        /// </summary>
        public decimal ServicePrice { get; set; }

        /// <summary>
        /// 退款标志
        /// </summary>
        public string RefundsFlag { get; set; }

        /// <summary>
        /// 是否系统关键数据标志
        /// </summary>
        public string IsSystem { get; set; }

        /// <summary>
        /// 便民服务类型
        /// </summary>
        public string ServiceType { get; set; }
    }
}

namespace JalnoVo
{
    /// <summary>
    /// Service item in a tree linked by ParentId. The price is a decimal, unlike the double amounts
    /// on receipts.
    /// </summary>
    public class ServiceItems
    {
        /// <summary>
        /// ID
        /// </summary>
        public string Id { get; set; }


        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 父节点
        /// </summary>
        public string ParentId { get; set; }

        /// <summary>
        /// 价格
        /// </summary>
        public decimal ServicePrice { get; set; }

        /// <summary>
        /// 退货标记
        /// </summary>
        public string RefundsFlag { get; set; }

        /// <summary>
        /// 系统项标记
        /// </summary>
        public string IsSystem { get; set; }

        /// <summary>
        /// 服务大类
        /// </summary>
        public string ServiceType { get; set; }
    }
}

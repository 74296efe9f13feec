namespace BelneFen
{
    /// <summary>
    /// 全局缓存
    /// </summary>
    public static class GlobalCache
    {
        /// <summary>
        /// 当前会话的 CustId
        /// </summary>
        public static string CustId { get; set; }

        /// <summary>
        /// 当前会话的 组织（企业）名称
        /// </summary>
        public static string CustName { get; set; }

        /// <summary>
        /// 当前会话的 数据服务器（功能服务器）的连接实例名
        /// -不同的数据服务器连接实例名不同，但同一数据控服务器连接实例名相同
        /// </summary>
        public static string DbInstanceName { get; set; }

        /// <summary>
        /// 当前会话的 数据服务器（功能服务器）的连接数据库名
        /// </summary>
        public static string DbName { get; set; }

        /// <summary>
        /// 当前会话的 硬盘MD5码
        /// </summary>
        public static string HardDiskCode { get; set; }
        /// <summary>
        /// 当前会话的 Macd地址MD5码
        /// </summary>
        public static string MacCode { get; set; }
        /// <summary>
        /// 当前会话的 IP地址
        /// </summary>
        public static string IpAddr { get; set; }

        /// <summary>
        /// 当前会话的 OperId
        /// </summary>
        public static string OperId { get; set; }
    }
}

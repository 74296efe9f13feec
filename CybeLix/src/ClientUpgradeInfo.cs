namespace CybeLix
{
    /// <summary>
    /// 客户端版本
    /// </summary>
    public class ClientUpgradeInfo
    {
        /// <summary>
        /// 客户端版本
        /// </summary>
        public string ClientVersion { get; set; }
    }
}

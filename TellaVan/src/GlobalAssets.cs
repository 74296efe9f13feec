namespace TellaVan
{
    /// <summary>
    /// 全局资源类
    /// </summary>
    public class GlobalAssetS
    {
        /// <summary>
        /// 加密
        /// </summary>
        public const string EncryptKey = "YOUR_KEY";

        /// <summary>
        /// 配置相关常量类
        /// </summary>
        public class ConfigKey
        {
            /// <summary>
            /// 软件部署路径；取值上，实施人员会按规范设置；
            /// </summary>
            public const string AccessoryPath = "AccessoryPath";
        }
    }
}

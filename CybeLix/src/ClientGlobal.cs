/*
 * Holds process-wide static settings: the API base address that each client method puts in front
 * of its request path, and a signing key.
 */
namespace CybeLix
{
    public class ClientGlobal
    {
        /// <summary>
        /// api的基础地址：形如：http://host:port
        /// </summary>
        public static string BaseAddress { get; set; }

        /// <summary>
        /// 签名密钥：拼在第一个参数名前参与签名（Online、Payment、Picking、Promotion、折扣码）
        /// </summary>
        public static string AppKey { get; set; } = "";

    }
}

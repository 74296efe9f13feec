namespace CybeLix
{
    /// <summary>
    /// Process-wide settings shared by every client.
    /// </summary>
    public class ClientGlobal
    {
        /// <summary>
        /// api的基础地址：形如：http://host:port
        /// </summary>
        public static string BaseAddress { get; set; }

    }
}

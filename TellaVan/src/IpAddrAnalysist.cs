namespace TellaVan
{
    /// <summary>
    /// IP地址分析访问服务端
    /// </summary>
    public class IpAddrAnalysist
    {
        /// <summary>
        /// 通过IP地址查找对应的省份
        /// </summary>
        /// <param name="ipAddr">ip地址</param>
        /// <returns>省份</returns>
        public static string RetrieveProvinceNameFromIpAddr(string ipAddr)
        {
            // This always returns an empty string for any input, null included.
            return "";
        }

        /// <summary>
        /// 通过IP地址查找对应的城市
        /// </summary>
        /// <param name="ipAddr">ip地址</param>
        /// <returns>城市</returns>
        public static string RetrieveCityNameFromIpAddr(string ipAddr)
        {
            // Like the province lookup, this always gives an empty string.
            return "";
        }
    }
}

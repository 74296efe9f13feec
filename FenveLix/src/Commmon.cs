/*
 * Defines the shared envelope for API calls. ApiResponse<T> carries a result code, a message and a
 * typed data payload. BaseRequest fills the common header fields as soon as it is constructed:
 * fixed defaults, the local network adapter's MAC address read through WMI, and the current UTC
 * time as whole Unix seconds. BaseRequest<T> adds the per-call reqData payload on top of that
 * header, so the request classes in the other files are meant to be carried in reqData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;

namespace FenveLix
{
    /// <summary>
    /// Generic response wrapper: code and msg describe the outcome, and data holds the payload
    /// deserialized as T.
    /// </summary>
    public class ApiResponse<T>
    {
        public  int code { get; set; }
        public  string msg { get; set; }
        public T data { get; set; }
    }
    public class BaseRequest
    {
        public BaseRequest()
        {
            erpVersion = string.Empty;
            latitude = String.Empty;
            loginCode = string.Empty;
            loginType = "1";
            longitude = String.Empty;
            // Runs a WMI query on every construction, so building any request depends on
            // System.Management and on the Win32_NetworkAdapterConfiguration class being
            // available.
            macAddress = GetMAC();
            posId = String.Empty;
            productType = "1";
            sign = string.Empty;
            terminalType = String.Empty;
            // Subtracts the epoch's ticks from the current UTC ticks and divides by 10,000,000
            // ticks per second, so the result is truncated to whole seconds; for example,
            // 95,000,000 ticks past the epoch gives "9".
            timestamp = ((DateTime.Now.ToUniversalTime().Ticks - new DateTime(1970, 1, 1, 0, 0, 0, 0).Ticks) / 10000000).ToString();
            version = "1.1.1.1";
        }
        /// <summary>
        /// 获取网卡mac
        /// </summary>
        /// <returns></returns>
        private string GetMAC()
        {
            List<string> macList = new List<string>();
            using (ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration"))
            {
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    // Only adapters whose IPEnabled flag is true count; the rest are skipped.
                    if ((bool)mo["IPEnabled"])
                    {
                        // Colons are stripped, so six colon-separated hex pairs become one
                        // twelve-character string.
                        string mac = mo["MacAddress"].ToString().Replace(":", "");
                        macList.Add(mac);
                    }
                }
            }

            if (macList.Count <= 0)
            {
                // Falls back to a fixed placeholder string when no IP-enabled adapter is found, so
                // macAddress is never left empty.
                return "mac空";
            }
            else
            {
                // Takes the first adapter in the order WMI returned them; any further adapters are
                // ignored.
                return macList[0];
            }
        }

        /// <summary>
        /// 设备版本号（源码的版本号：产品缩写+主键.大版本号.小版本号.发布版本号）
        /// </summary>
        public string erpVersion { get; set; }
        /// <summary>
        /// 纬度
        /// </summary>
        public string latitude { get; set; }
        /// <summary>
        /// 登录号
        /// </summary>
        public string loginCode { get; set; }
        public string loginType { get; set; }
        /// <summary>
        /// 经度
        /// </summary>
        public string longitude { get; set; }
        /// <summary>
        /// 唯一标识（硬件上的MAC地址）
        /// </summary>
        public string macAddress { get; set; }
        /// <summary>
        /// (终端设备唯一ID)机顶盒的锁定的ip地址
        /// </summary>
        public string posId { get; set; }
        public string productType { get; set; }
        /// <summary>
        /// 签名
        /// </summary>
        public string sign { get; set; }
        /// <summary>
        /// 终端类型ERP，
        /// </summary>
        public string terminalType { get; set; }
        /// <summary>
        /// 时间戳
        /// </summary>
        public string timestamp { get; set; }
        /// <summary>
        /// API版本号
        /// </summary>
        public string version { get; set; }
    }
    public class BaseRequest<T> : BaseRequest
        where T : new()
    {
        public BaseRequest()
        {
            // Leaves reqData at default(T), which is null for class payloads, so callers must
            // assign it before sending.
            reqData = default(T);
        }

        public T reqData { get; set; }
    }
}

using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace talmenex.Helper
{
    /// <summary>
    /// 公共方法: pay-code type, HTTP, time stamps, random numbers, local IP, .NET version
    /// </summary>
    public static class CommonHelper
    {
        /// <summary>
        /// 根据付款码判断支付方式: 10-15 微信, 25-30 支付宝, 62 银联, 01 数字人民币
        /// </summary>
        public static string GetAuthCodeType(string authCode)
        {
            string code = (authCode ?? "").Trim();
            if (code.Length < 2)
            {
                return "其他";
            }
            int head;
            if (!int.TryParse(code.Substring(0, 2), out head))
            {
                return "其他";
            }
            if (head >= 10 && head <= 15 && code.Length == 18)
            {
                return "微信";
            }
            if (head >= 25 && head <= 30 && code.Length >= 16 && code.Length <= 24)
            {
                return "支付宝";
            }
            if (head == 62)
            {
                return "银联";
            }
            if (head == 1)
            {
                return "数字人民币";
            }
            return "其他";
        }

        /// <summary>
        /// HTTP 请求; false with the error text in result when the request fails
        /// </summary>
        public static bool HttpByC(string method, string url, string contentType, int timeout, string data, out string result)
        {
            result = "";
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = method;
                request.ContentType = contentType;
                request.Timeout = timeout;
                request.ReadWriteTimeout = timeout;
                if (!string.IsNullOrEmpty(data) && method.ToUpper() != "GET")
                {
                    byte[] body = Encoding.UTF8.GetBytes(data);
                    request.ContentLength = body.Length;
                    using (Stream s = request.GetRequestStream())
                    {
                        s.Write(body, 0, body.Length);
                    }
                }
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    result = reader.ReadToEnd();
                }
                return true;
            }
            catch (WebException ex)
            {
                result = ex.Message;
                if (ex.Response != null)
                {
                    using (StreamReader reader = new StreamReader(ex.Response.GetResponseStream(), Encoding.UTF8))
                    {
                        string body = reader.ReadToEnd();
                        if (!string.IsNullOrEmpty(body))
                        {
                            result = body;
                        }
                    }
                }
                Km_Log.WriteLog("UnionPay", "HttpByC异常:" + url + " " + ex.Message, null);
                return false;
            }
            catch (Exception ex)
            {
                result = ex.Message;
                Km_Log.WriteLog("UnionPay", "HttpByC异常:" + url + " " + ex.Message, null);
                return false;
            }
        }

        /// <summary>
        /// 时间戳 (Unix time; milliseconds when bflag is true, seconds otherwise)
        /// </summary>
        public static string ConvertDateTimeInt(DateTime time, bool bflag = false)
        {
            DateTime start = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            TimeSpan span = time.ToUniversalTime() - start;
            return bflag ? ((long)span.TotalMilliseconds).ToString() : ((long)span.TotalSeconds).ToString();
        }

        /// <summary>
        /// 生成指定位数的随机数字串
        /// </summary>
        public static string GenRandomNumber(int length)
        {
            Random r = new Random(Guid.NewGuid().GetHashCode());
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < length; i++)
            {
                sb.Append(r.Next(0, 10));
            }
            return sb.ToString();
        }

        /// <summary>
        /// 本机 IPv4 地址
        /// </summary>
        public static string GetIPAddress()
        {
            try
            {
                foreach (IPAddress ip in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
                {
                    if (ip.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(ip))
                    {
                        return ip.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                Km_Log.WriteLog("UnionPay", "获取IP异常:" + ex.Message, null);
            }
            return "127.0.0.1";
        }

        /// <summary>
        /// IP 所在地: the caller keeps it in kmjxc.ini (fd_address); no lookup service is named, so the
        /// address is the IP itself until one is set there.
        /// </summary>
        public static string GetLocation(string ip)
        {
            return ip ?? "";
        }

        /// <summary>
        /// 检查已安装的 .NET Framework 版本 (minVer like "4.5")
        /// </summary>
        public static bool CheckDotNetVersion(string minVer)
        {
            Version need;
            if (!Version.TryParse(minVer, out need))
            {
                return true;
            }
            Version have = Environment.Version;
            try
            {
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full"))
                {
                    if (key != null && key.GetValue("Version") != null)
                    {
                        have = new Version(key.GetValue("Version").ToString());
                    }
                }
            }
            catch
            {
            }
            return have >= need;
        }
    }
}

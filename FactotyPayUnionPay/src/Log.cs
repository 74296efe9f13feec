using System;
using System.IO;
using System.Text;

namespace Factoty_PayUnionPay
{
    /// <summary>
    /// 银联支付日志: Log\UnionPay_yyyyMMdd.log beside the program
    /// </summary>
    public static class Log
    {
        private static readonly object _lock = new object();

        public static void WriteLog(string msg)
        {
            WriteLog(msg, "", null);
        }

        public static void WriteLog(string msg, string title)
        {
            WriteLog(msg, title, null);
        }

        public static void WriteLog(string msg, string title, object data)
        {
            try
            {
                string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
                lock (_lock)
                {
                    Directory.CreateDirectory(dir);
                    StringBuilder line = new StringBuilder(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
                    if (!string.IsNullOrEmpty(title))
                    {
                        line.Append(" [").Append(title).Append("]");
                    }
                    line.Append(" ").Append(msg);
                    if (data != null)
                    {
                        line.Append(" ").Append(data);
                    }
                    File.AppendAllText(Path.Combine(dir, "UnionPay_" + DateTime.Now.ToString("yyyyMMdd") + ".log"), line.Append("\r\n").ToString(), Encoding.UTF8);
                }
            }
            catch
            {
            }
        }
    }
}

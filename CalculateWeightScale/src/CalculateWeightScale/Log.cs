using System;
using System.IO;

namespace CalculateWeightScale
{
    /// <summary>
    /// 称重日志
    /// Appends to a per-day file under Log in the current working directory; a failure to write is
    /// swallowed, so logging never throws back to the drivers.
    /// </summary>
    public class Log
    {
        private static readonly object _lock = new object();

        private Log() { }

        public static void WriteLog(string title, string message = "", Exception e = null)
        {
            lock (_lock)
            {
                try
                {
                    string path = Path.Combine(Environment.CurrentDirectory, "Log");
                    Directory.CreateDirectory(path);
                    using (StreamWriter sw = new StreamWriter(Path.Combine(path, string.Format("称重{0}.log", DateTime.Now.ToString("yyyyMMdd"))), true, System.Text.Encoding.UTF8))
                    {
                        sw.WriteLine(string.Format("{0} {1} {2}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff"), title, message));
                        if (e != null)
                        {
                            sw.WriteLine(string.Format("错误消息: {0}", e.Message));
                            sw.WriteLine(string.Format("调用堆栈: {0}", e.StackTrace));
                        }
                    }
                }
                catch
                {
                }
            }
        }
    }
}

using System;
using System.IO;
using System.Text;

namespace talmenex
{
    /// <summary>
    /// 银联接口日志: one file a day under AppDir\log, and receipt copies under AppDir\printbak.
    /// </summary>
    public static class Km_Log
    {
        private static readonly object _lock = new object();

        /// <summary>
        /// 程序运行目录 (set by Km_UnionPayFun.OpenIni from the caller's run path)
        /// </summary>
        public static string AppDir = Environment.CurrentDirectory;

        public static void WriteLog(string msg)
        {
            WriteLog(msg, "", null);
        }

        public static void WriteLog(string title, string msg)
        {
            WriteLog(title, msg, null);
        }

        public static void WriteLog(string title, string msg, object data)
        {
            try
            {
                string dir = Path.Combine(string.IsNullOrEmpty(AppDir) ? Environment.CurrentDirectory : AppDir, "log");
                lock (_lock)
                {
                    Directory.CreateDirectory(dir);
                    string file = Path.Combine(dir, "UnionPay" + DateTime.Now.ToString("yyyyMMdd") + ".log");
                    StringBuilder line = new StringBuilder();
                    line.Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff")).Append(" ").Append(title);
                    if (!string.IsNullOrEmpty(msg))
                    {
                        line.Append(" ").Append(msg);
                    }
                    if (data != null)
                    {
                        line.Append(" ").Append(data.ToString());
                    }
                    line.Append("\r\n");
                    File.AppendAllText(file, line.ToString(), Encoding.UTF8);
                }
            }
            catch
            {
                // 日志失败不影响交易
            }
        }

        /// <summary>
        /// 备份打印小票 to AppDir\printbak (union_printbak=1)
        /// </summary>
        public static void CopyFiles(string path)
        {
            try
            {
                if (string.IsNullOrEmpty(path) || !File.Exists(path))
                {
                    return;
                }
                string dir = Path.Combine(string.IsNullOrEmpty(AppDir) ? Environment.CurrentDirectory : AppDir, "printbak");
                Directory.CreateDirectory(dir);
                File.Copy(path, Path.Combine(dir, DateTime.Now.ToString("yyyyMMddHHmmssfff") + "_" + Path.GetFileName(path)), true);
            }
            catch (Exception ex)
            {
                WriteLog("UnionPay", "备份打印小票失败:" + ex.Message, null);
            }
        }
    }
}

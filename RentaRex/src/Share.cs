/*
 * Static helpers for the printer classes: a daily error log plus small string and timing
 * utilities.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.IO;

namespace RentaRex
{
    public class Share
    {
        /// <summary>
        /// 记录到日志文件中
        /// </summary>
        /// <param name="errorSource"></param>
        /// <param name="errorMethod"></param>
        /// <param name="e"></param>
        public static void WriteLog(string errorSource, string errorMethod, Exception e)
        {
            // The Log folder sits under the process's current directory, which can differ from the
            // executable's folder.
            string path = Environment.CurrentDirectory + @"\Log";
            // Any failure inside the try, such as a locked log file, is swallowed by the empty
            // catch, so a logging problem does not reach the caller.
            try
            {
                //判断文件夹是否存在
                DirectoryInfo di = Directory.CreateDirectory(path);
                if (!di.Exists)
                {
                    di.Create();
                }
                // Each day gets one file, named by yyyyMMdd and opened for appending in GB2312, so
                // entries already written that day are kept.
                StreamWriter sw = new StreamWriter(path + string.Format(@"\指令打印{0}.log", DateTime.Now.ToString("yyyyMMdd")), true, Encoding.GetEncoding("gb2312"));
                string log = string.Format(@"================================{0}================================", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                sw.WriteLine(string.Empty);
                sw.WriteLine(log);
                sw.WriteLine(string.Format(@"错 误 源: {0}", errorSource));
                sw.WriteLine(string.Format(@"错误方法: {0}", errorMethod));
                // e may be null, as on GetInstance's not-found path. In that case only the source
                // and method lines are written.
                if (e != null)
                {
                    sw.WriteLine(string.Format(@"错误消息: {0}", e.Message + (e.InnerException == null ? "" : e.InnerException.Message)));
                    sw.WriteLine(string.Format(@"调用堆栈: {0}", e.StackTrace));
                }
                sw.WriteLine(log);
                sw.WriteLine(string.Empty);
                sw.Flush();
                sw.Close();
            }
            catch { }
        }

        /// <summary>
        /// 转换为正规的ASCII码
        /// </summary>
        /// <param name="unicodeString"></param>
        /// <returns></returns>
        internal static string GetASCII(string unicodeString)
        {
            StringBuilder str = new StringBuilder();
            System.Text.ASCIIEncoding asciiEncoding = new System.Text.ASCIIEncoding();
            // ASCIIEncoding turns every non-ASCII character into '?'. Each byte is then appended
            // as its decimal number, so "AB" gives "6566".
            byte[] byteArray = asciiEncoding.GetBytes(unicodeString);
            foreach (byte b in byteArray)
            {
                str.Append(b);
            }
            return str.ToString();
        }

        internal static string GetCharByNumber(int mumber)
        {
            // Casts the number to a single UTF-16 char. For example, 65 gives "A", and values
            // outside 0 to 65535 wrap.
            return ((char)mumber).ToString();
        }

        internal static string GetFill(string filler, int length)
        {
            StringBuilder sb = new StringBuilder();
            // Repeats filler until the text is longer than length, then cuts it to exactly length.
            // For example, "ab" with length 3 builds "abab" and returns "aba".
            while (sb.ToString().Length <= length)
            {
                sb.Append(filler);
            }
            return sb.ToString(0, length);
        }

        /// <summary>
        /// 延时函数（毫秒）
        /// </summary>
        /// <param name="milliseconds"></param>
        public static void Delay(int milliseconds)
        {
            // Blocks the calling thread for the whole delay, so on a UI thread the window stops
            // responding during that time.
            System.Threading.Thread.Sleep(milliseconds);
        }
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void timer_Tick(object sender, EventArgs e)
        {

        }

    }
}

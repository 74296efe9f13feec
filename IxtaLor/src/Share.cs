/*
 * Static helpers shared by the display classes: an error logger that appends to a daily file,
 * conversions between integer codes and characters, a fill helper and a blocking delay. The
 * display classes call WriteLog from their catch blocks and GetCharByNumber to build their control
 * strings.
 */
using System;
using System.Linq;
using System.Text;

namespace IxtaLor
{
    /// <summary>
    /// 共享
    /// </summary>
    public class Share
    {
        #region 工具方法
        /// <summary>
        /// Appends one entry to a Log folder under the current directory, in a daily file named
        /// with yyyyMMdd and encoded as gb2312. The entry is framed by a timestamped header line,
        /// and the message (with any inner message joined directly after it) and the stack trace
        /// are written only when e is given. Every failure is swallowed, so the caller never sees
        /// an exception.
        /// </summary>
        public static void WriteLog(string errorSource, string errorMethod, Exception e = null)
        {
            string path = System.IO.Path.Combine(System.Environment.CurrentDirectory, "Log");
            try
            {
                System.IO.DirectoryInfo di = System.IO.Directory.CreateDirectory(path);
                if (!di.Exists)
                {
                    di.Create();
                }
                System.IO.StreamWriter sw = new System.IO.StreamWriter(System.IO.Path.Combine(path, string.Format("客显{0}.log", System.DateTime.Now.ToString("yyyyMMdd"))), true, System.Text.Encoding.GetEncoding("gb2312"));

                string logHeader = string.Format("================================{0}================================", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

                sw.WriteLine(string.Empty);
                sw.WriteLine(logHeader);
                sw.WriteLine(string.Format("错 误 源: {0}", errorSource));
                sw.WriteLine(string.Format("错误方法: {0}", errorMethod));
                if (e != null)
                {
                    sw.WriteLine(string.Format("错误消息: {0}", e.Message + (e.InnerException == null ? "" : e.InnerException.Message)));
                    sw.WriteLine(string.Format("调用堆栈: {0}", e.StackTrace));
                }
                sw.WriteLine(logHeader);
                sw.WriteLine(string.Empty);

                sw.Flush();
                sw.Close();
            }
            catch
            {
            }
        }

        /// <summary>
        /// 获取ASCII码。姑且认为全是0～FF之间的Ascii。Unicode就是10进制的。
        /// </summary>
        /// <param name="unicodeString">一般为汉字等特殊字符。</param>
        /// <returns></returns>
        internal static string GetASCII(string unicodeString)
        {
            // Appends the decimal value of each ASCII byte with no separator, so "AB" gives
            // "6566". ASCIIEncoding turns characters outside ASCII into '?', so each of them adds
            // 63.
            System.Text.StringBuilder result = new System.Text.StringBuilder();
            System.Text.Encoding ascii = new System.Text.ASCIIEncoding();
            foreach (byte i in ascii.GetBytes(unicodeString))
            {
                result.Append(i);
            }

            return result.ToString();
        }

        internal static string GetCharByNumber(int mumber)
        {
            // The int is cast unchecked to char, so only its low 16 bits count; 32 gives a space.
            return ((char)mumber).ToString();
        }

        internal static string GetFill(string filler, int length)
        {
            // Repeats filler until the text is longer than length, then cuts it to length. For
            // example, filler "ab" with length 3 builds "abab" and returns "aba".
            System.Text.StringBuilder result = new System.Text.StringBuilder();
            while (result.ToString().Length <= length)
            {
                result.Append(filler);
            }
            return result.ToString(0, length);
        }

        public static void Delay(int milliseconds)
        {
            System.Threading.Thread.Sleep(milliseconds);
        }

        private static void timer_Tick(object sender, EventArgs e)
        {
        }
        #endregion
    }
}

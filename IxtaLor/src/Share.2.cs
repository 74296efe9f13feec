/*
 * Static helpers for the display classes. WriteLog appends an error block to a daily GB2312 log
 * file in a Log folder under the current directory. GetCharByNumber turns a code into a
 * one-character string used to build control sequences. Smaller string and timing helpers complete
 * the class.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

namespace IxtaLor
{
    public class Share
    {

        /// <summary>
        /// Creates the Log folder if needed and appends to one file per day, named from the date in
        /// yyyyMMdd form. Any exception inside the try, such as an IO or encoding error, is
        /// swallowed so that logging does not throw to the caller.
        /// </summary>
        public static void WriteLog(string errorSource, string errorMethod, Exception e)
        {

            string fileDictionary = System.Environment.CurrentDirectory + @"\Log";
            try
            {
                DirectoryInfo di = Directory.CreateDirectory(fileDictionary);
                if (!di.Exists)
                {
                    di.Create();
                }
                StreamWriter write = new StreamWriter(fileDictionary + string.Format("\\客显{0}.log", DateTime.Now.ToString("yyyyMMdd")), true, Encoding.GetEncoding("gb2312"));

                string timeTemp = string.Format("================================{0}================================", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                write.WriteLine(string.Empty);
                write.WriteLine(timeTemp);
                write.WriteLine(string.Format("错 误 源: {0}", errorSource));
                write.WriteLine(string.Format("错误方法: {0}", errorMethod));
                if (e != null)
                {
                    // Only the first inner exception's message is added, placed directly after the
                    // outer message with no separator.
                    write.WriteLine(string.Format("错误消息: {0}", e.Message + (e.InnerException == null ? string.Empty : e.InnerException.Message)));

                    write.WriteLine(string.Format("调用堆栈: {0}", e.StackTrace));
                }
                write.WriteLine(timeTemp);
                write.WriteLine(string.Empty);


                write.Flush();
                write.Close();
            }
            catch
            { }
        }

        /// <summary>
        /// Appends each ASCII byte as its decimal number, so "AB" gives "6566". Characters outside
        /// ASCII are encoded as '?', which appears as 63.
        /// </summary>
        internal static string GetASCII(string unicodeString)
        {
            StringBuilder ret = new StringBuilder();
            System.Text.ASCIIEncoding asciiEncoding = new System.Text.ASCIIEncoding();
            byte[] byteArray = asciiEncoding.GetBytes(unicodeString);
            foreach (var item in byteArray)
            {
                ret.Append(item);
            }

            return ret.ToString();
        }

        /// <summary>
        /// Casts the int straight to a char, so 27 gives a one-character string holding code 27.
        /// </summary>
        internal static string GetCharByNumber(int mumber)
        {
            return ((char)mumber).ToString();
        }

        /// <summary>
        /// Appends filler until the text is longer than length, then cuts it to exactly length. For
        /// ("ab", 5): "ab", "abab", "ababab", then "ababa".
        /// </summary>
        internal static string GetFill(string filler, int length)
        {
            StringBuilder ret = new StringBuilder();

            while (ret.ToString().Length <= length)
            {
                ret.Append(filler);
            }

            return ret.ToString(0, length);
        }

        /// <summary>
        /// Blocks the calling thread for the given time.
        /// </summary>
        public static void Delay(int milliseconds)
        {

            System.Threading.Thread.Sleep(milliseconds);

        }

        private static void timer_Tick(object sender, EventArgs e)
        {

        }
    }

}

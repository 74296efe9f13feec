/*
 * Process-wide static state: an auto-increment counter, an application version number and one
 * debug trace sink. Debug does nothing until SetDebugTrace installs an IDebugTrace; after that,
 * each message is formatted by GetDebugMess and passed to the sink's Out.
 */
using System.Text;


namespace ZalvoRa.Core
{
    /// <summary>
    /// 常用的全局方法
    /// </summary>
    public class Global
    {
        /// <summary>
        /// 当前自增量计数器
        /// </summary>
        public static int CurrentAutoIncId = 0;
        /// <summary>
        /// 应用版本
        /// 如更改程序结构或删除了一个功能等
        /// 把版本号后推0.1
        /// </summary>
        public static double AppVer = 15;

        #region 调试跟踪---------------

        /// <summary>
        /// 全局跟踪设置
        /// </summary>
        private static IDebugTrace _Trace;

        private static string GetDebugMess(string cap, object mess)
        {
            StringBuilder str = new StringBuilder();
            // Null messages print a fixed placeholder; a null caption omits the header. For
            // example, cap "X" with mess 5 gives "\r\n----X----\r\n5\r\n".
            if (mess == null) mess = "NullNullNull";
            if (cap != null)
            {
                str.Append("\r\n");
                str.Append("----" + cap + "----");
                str.Append("\r\n");
            }
            str.Append(mess.ToString() + "\r\n");
            return str.ToString();
        }

        /// <summary>
        /// 设置跟踪
        /// </summary>
        /// <param name="trace"></param>
        public static void SetDebugTrace(IDebugTrace trace)
        {
            // Replaces the sink for all callers; passing null turns tracing off.
            _Trace = trace;
        }
        /// <summary>
        /// 全局跟踪
        /// </summary>
        /// <param name="mess"></param>
        public static void Debug(string cap, object mess)
        {
            if (_Trace == null) return;
            _Trace.Out(GetDebugMess(cap, mess));
        }
        #endregion-----------
    }
}

/*
 * Holds process-wide static state: a debug trace sink that Debug writes through once SetDebugTrace
 * has set it, plus a shared counter and a version value.
 */
using System.Text;

namespace Quanerel.Core {
    public class Global {
        public static int CurrentAutoIncId=0;
        
        private static IDebugTrace _Trace;
        public static double AppVer = 15;
        /// <summary>
        /// A null message becomes a placeholder, and a caption adds a framed header. So ('SQL', 5)
        /// gives CRLF, '----SQL----', CRLF, '5', CRLF.
        /// </summary>
        private static string GetDebugMess(string cap, object mess) {
            StringBuilder content = new StringBuilder();
            if (mess == null) {
                mess = "NullNullNull";
            }
            if (cap != null) {
                content.Append("\r\n");
                content.Append("----" + cap + "----");
                content.Append("\r\n");
            }
            content.Append(mess.ToString() + "\r\n");
            return content.ToString();
        }

        public static void SetDebugTrace(IDebugTrace trace) {
            _Trace = trace;
        }

        public static void Debug(string cap, object mess) {
            // Debug output is silently dropped until a trace is set.
            if (_Trace == null) {
                return;
            }
            _Trace.Out(GetDebugMess(cap, mess));
        }
    }
}

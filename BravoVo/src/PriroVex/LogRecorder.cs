/*
 * Appends plain-text log entries under a Log folder beside the executable. Exception blocks and
 * timestamped event lines go to one file per day, invoice print text goes to one file per sheet
 * id, and debug lines go to a separate DebugLog folder when app settings enable it. Every writer
 * takes the shared static _lock, creates its folder if needed, opens the file with OpenOrCreate
 * and seeks to the end, so each call appends. The debug and stack-trace switches are read from
 * configuration once, when the type is first used, so later edits to the config file take effect
 * only after a restart.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using BravoVo.Trans.Util;
using System.Management;
using System.Configuration;
using System.Windows.Forms;
using System.Diagnostics;

namespace PriroVex
{
    public class LogRecorder
    {

        /// <summary>
        /// Resolved once from the startup folder; the daily exception and event logs, and any
        /// optional subfolder, are placed under it.
        /// </summary>
        private static string LogDir = Path.Combine( Application.StartupPath, "Log");
        /// <summary>
        /// AddDebugEventRec returns at once when this is false, and stack traces are added only
        /// when both switches are true.
        /// </summary>
        private static bool IsDebug = GetIsDebug();
        private static bool IsStackTrace = GetIsStackTrace();

        /// <summary>
        /// Private constructor, so the class is used only through its static members.
        /// </summary>
        private LogRecorder()
        { 
        
        }

        /// <summary>
        /// Writes one framed block in this order: blank line, timestamp banner, the caller's
        /// message, source, method and parameters, the exception text, the stack trace, a closing
        /// banner and a blank line. path names an optional subfolder of Log, so path "Sync" writes
        /// to Log\Sync\log&lt;yyyyMMdd&gt;.txt. ex must not be null because its Message and
        /// StackTrace are read unconditionally.
        /// </summary>
        public static void AddExceptionRec(string source , string method ,string parms,string message, Exception ex , string path = "")
        {

            lock (_lock)
            {
                // The folder must exist before the FileStream opens, otherwise opening throws
                // DirectoryNotFoundException.
                EnsureLogDirExist(path);


                using (FileStream fsSrc = new FileStream(RetrieveTodaysLogFileName(path), FileMode.OpenOrCreate ,
                       FileAccess.Write ))
                {
                    // OpenOrCreate keeps existing content but starts at offset zero; without this
                    // seek each entry would overwrite the start of the file.
                    fsSrc.Seek(0, SeekOrigin.End);  //从文件尾写入
                    using (StreamWriter streamWriter = new StreamWriter(fsSrc, System.Text.Encoding.UTF8))
                    {
                        streamWriter.WriteLine(string.Empty);
                        // The header and footer each read DateTime.Now separately, so their
                        // milliseconds can differ by the time spent writing.
                        streamWriter.WriteLine(string.Format("************************{0}************************",System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff")));
                        streamWriter.WriteLine(string.Format("错误描述: {0}", message));
                        streamWriter.WriteLine(string.Format("错 误 源: {0}", source));
                        streamWriter.WriteLine(string.Format("错误方法: {0}", method));
                        streamWriter.WriteLine(string.Format("参    数: {0}", parms));
                        // Only the outer message and the first inner message are joined, with no
                        // separator between them; deeper inner exceptions are not written.
                        streamWriter.WriteLine(string.Format("错误消息: {0}", ex.Message + (ex.InnerException == null ? "" : ex.InnerException.Message)));
                        streamWriter.WriteLine(string.Format("调用堆栈: {0}", ex.StackTrace));
                        streamWriter.WriteLine(string.Format("************************{0}************************",System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff")));

                        streamWriter.WriteLine(string.Empty);
                        streamWriter.Flush();
                        fsSrc.Flush();
                    }
                }
            }
        }


        public static void AddInvoicePrintLog(string SheetId, string PrintContext)
        {
            // There is one file per sheet id rather than per day, so every print of the same sheet
            // accumulates in one file; the id is used in the name as given.
            string fileName = string.Format("InvoicePrint_{0}.log", SheetId);
            lock (_lock)
            {
                // Called without a subfolder, so it ensures the same startup\Log folder that the
                // path built below points to.
                EnsureLogDirExist();
                string strpath = System.Windows.Forms.Application.StartupPath;
                strpath = strpath + "\\Log";
                using (FileStream fsSrc = new FileStream(Path.Combine(strpath,fileName), FileMode.OpenOrCreate,
                       FileAccess.Write))
                {
                    fsSrc.Seek(0, SeekOrigin.End);  //从文件尾写入
                    using (StreamWriter streamWriter = new StreamWriter(fsSrc, System.Text.Encoding.UTF8))
                    {
                        streamWriter.WriteLine(PrintContext);
                        streamWriter.Flush();
                        fsSrc.Flush();
                    }
                }
            }
        }

        /// <summary>
        /// Appends a single line made of a timestamp with milliseconds, two spaces and the message.
        /// It goes to the same daily file that AddExceptionRec uses for the same path, so events
        /// and exception blocks interleave in call order.
        /// </summary>
        public static void AddEventRec(string message , string path = "")
        {
            lock (_lock)
            {
                EnsureLogDirExist(path);              


                using (FileStream fsSrc = new FileStream(RetrieveTodaysLogFileName(path), FileMode.OpenOrCreate,
                       FileAccess.Write))
                {
                    fsSrc.Seek(0, SeekOrigin.End);  //从文件尾写入
                    using (StreamWriter streamWriter = new StreamWriter(fsSrc, System.Text.Encoding.UTF8))
                    {
                        string logMsg = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff") + "  " + message;
                        streamWriter.WriteLine(logMsg);
                        streamWriter.Flush();
                        fsSrc.Flush();
                    }
                }
            }
        }

        /// <summary>
        /// Writes to StartupPath\DebugLog\log&lt;yyyyMMdd&gt;.txt whatever path argument is passed,
        /// because the next step overwrites it. Nothing is written unless the DebugLog setting is a
        /// non-zero integer.
        /// </summary>
        public static void AddDebugEventRec(string message , string path="")
        {
            if (!IsDebug)
            { 
                return ;
            }
            path = "DebugLog";

            lock (_lock)
            {
                var pathDir = System.Windows.Forms.Application.StartupPath;
                if (!string.IsNullOrEmpty(path))
                {
                    pathDir = Path.Combine(pathDir, path);
                }

                if (!Directory.Exists(pathDir))
                {
                    Directory.CreateDirectory(pathDir);
                }

                var fileName = Path.Combine(pathDir, "log" + DateTime.Now.ToString("yyyyMMdd") + ".txt");

                // Failures here are caught and written as an event line to the normal log instead
                // of propagating. That call re-enters _lock on the same thread, which Monitor
                // allows, so it does not deadlock.
                try
                {
                    using (FileStream fsSrc = new FileStream(fileName, FileMode.OpenOrCreate,
                           FileAccess.Write))
                    {
                        fsSrc.Seek(0, SeekOrigin.End);  //从文件尾写入
                        using (StreamWriter streamWriter = new StreamWriter(fsSrc, System.Text.Encoding.UTF8))
                        {
                            string logMsg = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff") + "  " + message;
                            streamWriter.WriteLine(logMsg);

                            // The trace is built from the current frames at call time, so it shows
                            // the path that led to this debug call rather than an exception.
                            if (IsStackTrace)
                            {
                                streamWriter.WriteLine(string.Format("调用堆栈: {0}", GetStackTrace()));
                            }
                            streamWriter.Flush();
                            fsSrc.Flush();
                        }
                    }
                }
                catch (Exception ex)
                {
                    AddEventRec("Debug日志写入错误：" + ex.Message);
                }
            }
        }

        /// <summary>
        /// Returns true only when DebugLog parses as an integer other than zero. For example, "1"
        /// or "-2" enable it, while a missing value, "0" or "yes" leave it off.
        /// </summary>
        private static bool GetIsDebug()
        {
            string config = System.Configuration.ConfigurationManager.AppSettings.Get("DebugLog");
            if (string.IsNullOrEmpty(config))
            {
                return false;
            }
            int i = 0;
            if (!int.TryParse(config, out i))
            {
                return false;
            }
            if (i==0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Uses the same parsing rule as GetIsDebug, applied to the StackTrace setting.
        /// </summary>
        private static bool GetIsStackTrace()
        {
            string config = System.Configuration.ConfigurationManager.AppSettings.Get("StackTrace");
            if (string.IsNullOrEmpty(config))
            {
                return false;
            }
            int i = 0;
            if (!int.TryParse(config, out i))
            {
                return false;
            }
            if (i == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Walks the current call stack from the innermost frame outward and builds one line per
        /// frame as Namespace.Type.Method(ParamType name , ParamType name)-&gt;, each ending with
        /// CRLF. It skips frames of this method itself, frames without a reflected type, and frames
        /// whose type's full name contains "System" anywhere. That last check also drops
        /// application types whose names happen to include that word.
        /// </summary>
        private static string GetStackTrace()
        { 
            string str = string.Empty;
            StackTrace st = new StackTrace();
            StackFrame[] sfs = st.GetFrames();
            foreach (var item in sfs)
            {
                System.Reflection.MethodBase method = item.GetMethod();
                if (method.Name == "GetStackTrace")
                {
                    continue;
                }
                if (method.ReflectedType == null)
                {
                    continue;
                }
                if (method.ReflectedType.FullName.Contains("System"))
                {
                    continue;
                }

                string strParaList = string.Empty;

                System.Reflection.ParameterInfo[] piList = method.GetParameters();
                strParaList = string.Join(" , ", piList.Select(s => string.Format("{0} {1}", s.ParameterType.ToString(), s.Name)));

                str += string.Format("{0}.{1}({2})->\r\n", method.ReflectedType.FullName, method.Name, strParaList);
            }
            return str;
        }

        /// <summary>
        /// Builds the daily file name from the local date, so a new file starts with the first
        /// write after midnight; for example, path "Sync" gives
        /// LogDir\Sync\log&lt;yyyyMMdd&gt;.txt.
        /// </summary>
        private static string RetrieveTodaysLogFileName(string path = "")
        {
            string pathDir = LogDir;
            if (!string.IsNullOrEmpty(path))
            {
                pathDir = Path.Combine(pathDir, path);
            }
            return Path.Combine(pathDir, "log" + DateTime.Now.ToString("yyyyMMdd") + ".txt");
        }

        /// <summary>
        /// Shared by every writer in this class so that concurrent calls within the process do not
        /// interleave partial entries; because it is public, other code can take the same lock.
        /// </summary>
        public static object _lock = new object();
        
        /// <summary>
        /// Creates LogDir, or the given subfolder of it, and grants Everyone write access only when
        /// the folder is newly created; an existing folder keeps its permissions.
        /// </summary>
        public static void EnsureLogDirExist(string path = "")
        {
            string pathDir = LogDir;
            if (!string.IsNullOrEmpty(path))
            {
                pathDir = Path.Combine(pathDir, path);
            }
            if (!Directory.Exists(pathDir))
            {
                Directory.CreateDirectory(pathDir);
                SetPathAccessPower(pathDir, "Everyone", "Write");
            }
        }

        /// <summary>
        /// Clears a read-only attribute first, then, on Windows NT, adds an Allow rule for the
        /// named account. The recognised power values are FullControl, ReadOnly, Write and Modify;
        /// any other value returns before saving, so the ACL stays unchanged. The new rule is added
        /// alongside the existing rules rather than replacing them.
        /// </summary>
        public static void SetPathAccessPower(string pathname, string username, string power)//第一个参数为文件夹所在路径，
        {
            //第二个参数为要设置的用户或组名
            //第三个参数为要设置的访问权限
            System.IO.DirectoryInfo dInfo = new System.IO.DirectoryInfo(pathname);
            if ((dInfo.Attributes & FileAttributes.ReadOnly) != 0)
                dInfo.Attributes = FileAttributes.Normal;
            // Windows ACLs only: elsewhere the folder keeps the rights it was created with.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT) return;
            System.Security.AccessControl.DirectorySecurity dSecurity = dInfo.GetAccessControl();
            if (power == "FullControl")
                dSecurity.AddAccessRule(new System.Security.AccessControl.FileSystemAccessRule(username,
                System.Security.AccessControl.FileSystemRights.FullControl, System.Security.AccessControl.AccessControlType.Allow));
            else if (power == "ReadOnly")
                dSecurity.AddAccessRule(new System.Security.AccessControl.FileSystemAccessRule(username,
                System.Security.AccessControl.FileSystemRights.Read, System.Security.AccessControl.AccessControlType.Allow));
            else if (power == "Write")
                dSecurity.AddAccessRule(new System.Security.AccessControl.FileSystemAccessRule(username,
                System.Security.AccessControl.FileSystemRights.Write, System.Security.AccessControl.AccessControlType.Allow));
            else if (power == "Modify")
                dSecurity.AddAccessRule(new System.Security.AccessControl.FileSystemAccessRule(username,
                System.Security.AccessControl.FileSystemRights.Modify, System.Security.AccessControl.AccessControlType.Allow));
            else
                return;
            // Nothing is applied to the folder until this call saves the modified security
            // descriptor.
            dInfo.SetAccessControl(dSecurity);
        }

    }
}

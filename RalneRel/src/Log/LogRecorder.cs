/*
 * Appends timestamped lines to daily text log files under the executable's folder or a relative
 * sub-folder of it. Both writers take the shared lock, make sure the target folder exists, and
 * open the day's file at its end, so each call appends rather than overwrites. On Windows, folders
 * created here get a Write allow rule for Everyone. The base folder is resolved once, when the
 * class is first used, from the executing assembly's location.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Security.AccessControl;
using System.Reflection;

namespace RalneRel.Log
{
    public class LogRecorder
    {
        /// <summary>
        /// The private constructor leaves only the static members usable.
        /// </summary>
        private LogRecorder()
        {
        }

        private static string LogDir = LogRecorder.GetCurDirectory();
        /// <summary>
        /// Both writers share this lock so that entries from threads in this process do not
        /// interleave; it does not coordinate separate processes writing the same file.
        /// </summary>
        public static object _lock = new object();

        public static void AddExceptionRec(string source, string method, string parms, string message, Exception ex,string path ="")
        {
            lock (_lock)
            {
                EnsureLogDirExist(path);
                // OpenOrCreate creates the day's file on first use, and the seek that follows
                // moves to the end so earlier entries are kept.
                using (FileStream fs = new FileStream(RetrieveTodaysLogFileName(path), FileMode.OpenOrCreate, FileAccess.Write))
                {
                    //从流的末尾开始写入  
                    fs.Seek(0, SeekOrigin.End);

                    // Disposing the writer also closes the underlying file stream.
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        // A blank line, then opening and closing star lines carrying the time to
                        // the millisecond, frame each exception block.
                        sw.WriteLine(string.Empty);
                        sw.WriteLine(string.Format("************************{0}************************", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff")));
                        sw.WriteLine(string.Format("错误描述: {0}", message));
                        sw.WriteLine(string.Format("错 误 源: {0}", source));
                        sw.WriteLine(string.Format("错误方法: {0}", method));
                        sw.WriteLine(string.Format("参    数: {0}", parms));
                        // Only the first inner exception is included, and its message is appended
                        // straight after the outer one with no separator.
                        sw.WriteLine(string.Format("错误消息: {0}", ex.Message + (ex.InnerException == null ? "" : ex.InnerException.Message)));
                        sw.WriteLine(string.Format("调用堆栈: {0}", ex.StackTrace));
                        sw.WriteLine(string.Format("************************{0}************************", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff")));
                        sw.WriteLine(string.Empty);
                        //清空缓冲区  
                        sw.Flush();
                        fs.Flush();
                    }
                }
            }
        }

        public static void AddEventRec(string message, string path = "")
        {
            lock (_lock)
            {
                EnsureLogDirExist(path);
                using (FileStream fs = new FileStream(RetrieveTodaysLogFileName(path), FileMode.OpenOrCreate, FileAccess.Write))
                {
                    fs.Seek(0, SeekOrigin.End);
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        // Each entry is the time to the millisecond, two spaces, then the message.
                        string _msg = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff") + "  " + message;
                        sw.WriteLine(_msg);
                        sw.Flush();
                        fs.Flush();
                    }
                }
            }
        }

        /// <summary>
        /// The file name changes at midnight, so each day gets its own file, e.g. log20240501.txt;
        /// path is joined with Path.Combine, so it must be relative (e.g. Log\后台数据备份).
        /// </summary>
        static string RetrieveTodaysLogFileName(string path = "")
        {
            string p_filePath = LogDir;
            if (!string.IsNullOrEmpty(path))
            {
                p_filePath = Path.Combine(p_filePath, path);
            }
            return Path.Combine(p_filePath, "log" + DateTime.Now.ToString("yyyyMMdd") + ".txt");
        }

        /// <summary>  
        /// 确保目录存在  
        /// </summary>
        public static void EnsureLogDirExist(string path = "")
        {
            string p_dir = LogDir;
            if (!string.IsNullOrEmpty(path))
            {
                p_dir = Path.Combine(p_dir, path);
            }
            // Nested parts of the path are created together, but only the final folder receives
            // the access rule, and only when it was missing.
            if (!Directory.Exists(p_dir))
            {
                Directory.CreateDirectory(p_dir);
                SetPathAccessPower(p_dir, "Everyone", "Write");
            }
        }

        /// <summary>
        /// 给文件夹授权
        /// </summary>
        /// <param name="pathname">文件夹路径</param>
        /// <param name="username">用户名</param>
        /// <param name="power">权限名</param>
        public static void SetPathAccessPower(string pathname, string username, string power)
        {
            DirectoryInfo dInfo = new DirectoryInfo(pathname);
            // Setting Normal clears ReadOnly along with any other attributes the folder had.
            if ((dInfo.Attributes & System.IO.FileAttributes.ReadOnly) != 0)
            {
                dInfo.Attributes = System.IO.FileAttributes.Normal;
            }
            // Windows ACLs only: elsewhere the folder keeps the rights it was created with.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT) return;
            DirectorySecurity dSecurity = dInfo.GetAccessControl();
            // A power value other than the four cases below adds no rule and raises no error.
            switch (power)
            {
                case "FullControl":
                    {
                        dSecurity.AddAccessRule(new FileSystemAccessRule(username, FileSystemRights.FullControl, AccessControlType.Allow));
                        dInfo.SetAccessControl(dSecurity);
                        break;
                    }
                case "ReadOnly":
                    {
                        dSecurity.AddAccessRule(new FileSystemAccessRule(username, FileSystemRights.Read, AccessControlType.Allow));
                        dInfo.SetAccessControl(dSecurity);
                        break;
                    }
                case "Write":
                    {
                        dSecurity.AddAccessRule(new FileSystemAccessRule(username, FileSystemRights.Write, AccessControlType.Allow));
                        dInfo.SetAccessControl(dSecurity);
                        break;
                    }
                case "Modify":
                    {
                        dSecurity.AddAccessRule(new FileSystemAccessRule(username, FileSystemRights.Modify, AccessControlType.Allow));
                        dInfo.SetAccessControl(dSecurity);
                        break;
                    }
            }
        }

        ///<summary>  
        ///返回当前程序执行的bin目录  
        ///</summary>  
        ///<returns></returns>  
        public static string GetCurDirectory()
        {
            // CodeBase is a file URI; Uri.LocalPath turns it into a filesystem path, and the
            // folder holding the assembly file is returned.
            string currentDirectory = Assembly.GetExecutingAssembly().CodeBase;
            currentDirectory = new Uri(currentDirectory).LocalPath;
            return Path.GetDirectoryName(currentDirectory);
        }
    }
}

/*
 * Appends exception reports and event messages to a per-day text file in a Log folder under the
 * application's base directory. Both public writers take the same static lock and make sure the
 * folder exists with a Write rule for Everyone. They then open today's file, seek to its end and
 * write an entry framed by timestamp lines. Exception and event entries go into the same file and
 * are told apart only by their field labels. SetPathAccessPower clears a read-only flag on any
 * platform and, on Windows only, adds an allow rule chosen by a power string.
 */
using TellaVan.Model;
using System;
using System.IO;
using System.Security.AccessControl;

namespace TellaVan
{
    /// <summary>
    /// 错误异常日志记录类
    /// </summary>
    public class LogRecorder
    {
        //Log日志目录
        static string LogDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
        //锁
        public static object _lock = new object();

        /// <summary>
        /// 私有构造函数
        /// </summary>
        private LogRecorder() { }

        /// <summary>
        /// 记录异常
        /// </summary>
        /// <param name="source">错误源</param>
        /// <param name="method">方法</param>
        /// <param name="parms">参数</param>
        /// <param name="message">描述</param>
        /// <param name="ex">异常</param>
        public static void AddExceptionRec(string source, string method, string parms, string message, Exception ex)
        {
            // The static lock serializes writers within this process, so two entries never
            // interleave in the file. Because the lock object is public, other code can take it
            // too.
            lock (_lock)
            {
                // This runs on every call, so the Everyone Write rule is applied again each time
                // an entry is written.
                EnsureLogDirExist();  //判断目录存不存在，不存在则创建

                // The name is built from DateTime.Now at this moment, so an entry written after
                // midnight starts the next day's file.
                string logFile = RetrieveTodaysLogFileName(); //目录下的今天的日志文件
                //创建今天的日志文件
                using (FileStream fs = new FileStream(logFile, FileMode.OpenOrCreate, FileAccess.Write))
                {
                    // OpenOrCreate leaves the position at 0. Without this seek, a new entry would
                    // overwrite the start of an existing log instead of being appended.
                    fs.Seek(0, SeekOrigin.End);
                    //创建写“流”对象
                    using (StreamWriter m_streamWriter = new StreamWriter(fs))
                    {
                        m_streamWriter.WriteLine(string.Empty);
                        // The header and the footer each read DateTime.Now separately, so their
                        // seconds can differ.
                        m_streamWriter.WriteLine(string.Format("************************{0}************************", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                        m_streamWriter.WriteLine(string.Format("错误描述: {0}", message));
                        m_streamWriter.WriteLine(string.Format("错 误 源: {0}", source));
                        m_streamWriter.WriteLine(string.Format("错误方法: {0}", method));
                        m_streamWriter.WriteLine(string.Format("参    数: {0}", parms));
                        // ex must not be null, because its Message and StackTrace are read. Only
                        // one level of inner exception is added, joined with no separator, so
                        // outer "A" and inner "B" print as "AB".
                        m_streamWriter.WriteLine(string.Format("错误消息: {0}", ex.Message + (ex.InnerException == null ? "" : ex.InnerException.Message)));
                        m_streamWriter.WriteLine(string.Format("调用堆栈: {0}", ex.StackTrace));
                        m_streamWriter.WriteLine(string.Format("************************{0}************************", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                        m_streamWriter.WriteLine(string.Empty);
                        // This pushes the writer's buffer into fs and then fs out to the file, all
                        // before the lock is released.
                        m_streamWriter.Flush();
                        fs.Flush();
                    }
                }
            }
        }

        /// <summary>
        /// 记录事件信息
        /// </summary>
        /// <param name="source">错误源</param>
        /// <param name="message">描述</param>
        public static void AddEventRec(string source, string message)
        {
            string logFileName = string.Format("Trans_{0}.log", DateTime.Today.ToString("yyyy-MM-dd"));
            lock (_lock)
            {
                EnsureLogDirExist();  //判断目录存不存在，不存在则创建

                string logFile = RetrieveTodaysLogFileName(); //目录下的今天的日志文件
                //创建今天的日志文件
                using (FileStream fs = new FileStream(logFile, FileMode.OpenOrCreate, FileAccess.Write))
                {
                    fs.Seek(0, SeekOrigin.End);
                    //创建写“流”对象
                    using (StreamWriter m_streamWriter = new StreamWriter(fs))
                    {
                        m_streamWriter.WriteLine(string.Empty);
                        // Event timestamps add milliseconds after a colon, while exception entries
                        // stop at seconds.
                        m_streamWriter.WriteLine(string.Format("************************{0}************************", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff")));
                        m_streamWriter.WriteLine(string.Format("消息描述: {0}", message));
                        m_streamWriter.WriteLine(string.Format("消 息 源: {0}", source));
                        m_streamWriter.WriteLine(string.Format("************************{0}************************", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff")));
                        m_streamWriter.WriteLine(string.Empty);
                        m_streamWriter.Flush();
                        fs.Flush();
                    }
                }
            }
        }


        /// <summary>
        /// 检索出今天的日志文件路径
        /// </summary>
        /// <returns>返回今天的日志文件路径</returns>
        private static string RetrieveTodaysLogFileName()
        {
            // The path has the form Log/logYYYYMMDD.txt under the base directory. The date uses
            // the zero-padded year, month and day with no separators.
            return Path.Combine(LogDir, "log" + DateTime.Now.ToString("yyyyMMdd") + ".txt");
        }

        /// <summary>
        /// 判断日志保存目录存不存在，不存在则创建
        /// </summary>
        private static void EnsureLogDirExist()
        {
            if (!Directory.Exists(LogDir)) { Directory.CreateDirectory(LogDir); }
            // The Write rule goes to the literal account name "Everyone", and on non-Windows
            // platforms this call only clears the read-only flag.
            SetPathAccessPower(LogDir, "Everyone", "Write"); 
        }

        /// <summary>
        /// 给指定文件夹授予权限
        /// </summary>
        /// <param name="pathname">文件夹路径</param>
        /// <param name="username">用户名,如果对Everyone用户授权需要Everyone这个，不能用User代替</param>
        /// <param name="power">授予权限,有FullControl：完全控制权,ReadOnly：读权限,Write：写权限,Modify:修改权限</param>
        public static void SetPathAccessPower(string pathname, string username, string power)
        {
            //要授权的文件夹对象
            DirectoryInfo dirInfo = new DirectoryInfo(pathname);
            //授予权限，加安全访问控制
            if ((dirInfo.Attributes & FileAttributes.ReadOnly) != 0)
            {
                // Assigning Normal replaces every attribute, not just the read-only flag, and this
                // happens on all platforms before the Windows check.
                dirInfo.Attributes = FileAttributes.Normal;
            }
            // Windows ACLs only: elsewhere the folder keeps the rights it was created with.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT) return;
            //访问控制
            DirectorySecurity dirSecu = dirInfo.GetAccessControl();
            //判断授予权限的类型
            switch (power)
            {
                // power is matched case-sensitively. Any other value falls through with no rule
                // added and no error.
                case "FullControl": //完全控制权
                    // AddAccessRule merges the new rule into the rules already read, and
                    // SetAccessControl writes the updated set back to the folder. Each branch
                    // repeats this with a different FileSystemRights value.
                    dirSecu.AddAccessRule(new FileSystemAccessRule(username, FileSystemRights.FullControl, AccessControlType.Allow));
                    dirInfo.SetAccessControl(dirSecu);
                    break;
                case "ReadOnly": //只读权限
                    dirSecu.AddAccessRule(new FileSystemAccessRule(username, FileSystemRights.Read, AccessControlType.Allow));
                    dirInfo.SetAccessControl(dirSecu);
                    break;
                case "Write": //写权限
                    dirSecu.AddAccessRule(new FileSystemAccessRule(username, FileSystemRights.Write, AccessControlType.Allow));
                    dirInfo.SetAccessControl(dirSecu);
                    break;
                case "Modify":  //修改权限
                    dirSecu.AddAccessRule(new FileSystemAccessRule(username, FileSystemRights.Modify, AccessControlType.Allow));
                    dirInfo.SetAccessControl(dirSecu);
                    break;
            }
        }
    }
}

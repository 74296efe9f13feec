/*
 * Appends diagnostic and exception entries to one text file per day under Log\Ys in the
 * application base directory. Each public writer takes the shared lock, calls EnsureLogDirExist,
 * gets today's file name from RetrieveTodaysLogFileName, then opens the file, seeks to its end and
 * appends a block framed by starred timestamp lines. The folder is created on first use and, on
 * Windows, given a Write rule for Everyone through SetPathAccessPower. Errors whose message looks
 * like a localized access-denied error on the Log path are rethrown as a permissions hint.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Text;

namespace FenveLix
{
    public class LogRecorder
    {
        /// <summary>
        /// 写诊断信息，写入到程序目录下的 Log\Ys 文件夹中
        /// </summary>
        public static void AddEventRec(string source, string message)
        {
            try
            {
                // All three writers share this lock, so entries from threads in this process do
                // not interleave; it does not coordinate with other processes.
                lock (_lock)
                {
                    // The folder must exist first, because OpenOrCreate creates a missing file but
                    // not missing directories.
                    EnsureLogDirExist();
                    string path = LogRecorder.RetrieveTodaysLogFileName();

                    try
                    {
                        FileStream fs = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Write);
                        // OpenOrCreate keeps an existing day file; without seeking to its end the
                        // writer would start at offset 0 and overwrite earlier entries.
                        fs.Seek(0, SeekOrigin.End);
                        StreamWriter writer = new StreamWriter(fs, System.Text.Encoding.UTF8);

                        // The timestamp includes milliseconds; the opening and closing lines each
                        // read DateTime.Now, so they can differ slightly.
                        writer.WriteLine(string.Format("************************{0}************************", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff")));
                        writer.WriteLine(string.Format("消息描述: {0}", message));
                        writer.WriteLine(string.Format("消 息 源: {0}", source));
                        writer.WriteLine(string.Format("************************{0}************************", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff")));
                        writer.WriteLine(string.Empty);

                        writer.Flush();
                        writer.Close();

                        fs.Flush();
                        fs.Close();
                    }
                    catch (Exception E)
                    {
                        // Only a message containing both "Log" and the localized access-denied
                        // text becomes a permissions hint; any other write failure is caught here
                        // and not rethrown, so the caller continues without the entry.
                        if (E.Message.Contains("Log") && E.Message.Contains("的访问被拒绝"))
                        {
                            // Remove at the last backslash cuts off the file name, e.g.
                            // ...\Log\Ys\logyyyyMMdd.txt becomes ...\Log\Ys, naming the folder
                            // that needs rights.
                            throw new Exception("Log文件夹无权限,请给‘" + path.Remove(path.LastIndexOf("\\")) + "’文件夹赋Everyone的所有权限");
                        }
                    }
                }
            }
            catch (Exception E)
            {
                throw E;
            }
        }

        /// <summary>
        /// 写诊断信息，写入到程序目录下的 Log\Ys 文件夹中
        /// </summary>
        public static void AddEventRec(string message)
        {
            // Same sequence as the overload above, but the block has no source line and no closing
            // starred line.
            try
            {
                lock (_lock)
                {
                    EnsureLogDirExist();
                    string path = LogRecorder.RetrieveTodaysLogFileName();

                    try
                    {
                        FileStream fs = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Write);
                        fs.Seek(0, SeekOrigin.End);
                        StreamWriter writer = new StreamWriter(fs, System.Text.Encoding.UTF8);

                        writer.WriteLine(string.Format("************************{0}************************", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff")));
                        writer.WriteLine(string.Format("消息描述: {0}", message));
                        writer.WriteLine(string.Empty);


                        writer.Flush();
                        writer.Close();

                        fs.Flush();
                        fs.Close();
                    }
                    catch (Exception E)
                    {
                        if (E.Message.Contains("Log") && E.Message.Contains("的访问被拒绝"))
                        {
                            throw new Exception("Log文件夹无权限,请给‘" + path.Remove(path.LastIndexOf("\\")) + "’文件夹赋Everyone的所有权限");
                        }
                    }
                }
            }
            catch (Exception E)
            {
                throw E;
            }
        }


        /// <summary>
        /// 写异常信息,写入到程序目录下的 Log\Ys 文件夹中
        /// </summary>
        public static void AddExceptionRec(string source, string method, string parms, string message, Exception ex)
        {
            try
            {
                lock (_lock)
                {
                    EnsureLogDirExist();
                    string path = LogRecorder.RetrieveTodaysLogFileName();

                    // Unlike AddEventRec, IO failures here are not filtered: any exception from
                    // opening or writing reaches the outer catch and goes to the caller.
                    using (FileStream fs = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Write))
                    {
                        fs.Seek(0, SeekOrigin.End);
                        using (StreamWriter writer = new StreamWriter(fs, System.Text.Encoding.UTF8))
                        {
                            writer.WriteLine(string.Format("************************{0}************************", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                            writer.WriteLine(string.Format("错误描述: {0}", message));
                            writer.WriteLine(string.Format("错 误 源: {0}", source));
                            writer.WriteLine(string.Format("错误方法: {0}", method));
                            writer.WriteLine(string.Format("参    数: {0}", parms));
                            // ex must be non-null because its Message and StackTrace are read;
                            // only the first inner exception's message is added, directly after
                            // the outer message with no separator.
                            writer.WriteLine(string.Format("错误消息: {0}", ex.Message + (ex.InnerException == null ? "" : ex.InnerException.Message)));
                            writer.WriteLine(string.Format("调用堆栈: {0}", ex.StackTrace));
                            writer.WriteLine(string.Format("************************{0}************************", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                            writer.WriteLine(string.Empty);

                            writer.Flush();
                            fs.Flush();
                        }
                    }
                }
            }
            catch (Exception E)
            {
                throw E;
            }
        }

        public static object _lock = new object();
        /// <summary>
        /// Set once when the type initializes, e.g. base directory C:\App\ gives C:\App\Log\Ys.
        /// </summary>
        static string LogDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Log\Ys");
        public static string RetrieveTodaysLogFileName()
        {
            // Uses the local date, so an entry written after midnight goes to a new file even
            // within a running process.
            return Path.Combine(LogDir, "log" + DateTime.Now.ToString("yyyyMMdd") + ".txt");
        }


        /// <summary>
        /// 确保日志文件夹存在
        /// </summary>
        private static void EnsureLogDirExist()
        {
            try
            {
                // Rights are applied only when the folder is created here; an existing folder
                // keeps its current ACL.
                if (!Directory.Exists(LogDir))
                {
                    Directory.CreateDirectory(LogDir);
                    //赋Everyone的写入权限
                    SetPathAccessPower(LogDir, "Everyone", "Write");
                }
            }
            catch (Exception E)
            {
                // Other errors, including failures inside SetPathAccessPower, are swallowed here.
                if (E.Message.Contains("Log") && E.Message.Contains("的访问被拒绝"))
                {
                    // Drops six characters, the length of Log\Ys, to name the parent folder, e.g.
                    // C:\App\Log\Ys gives C:\App\.
                    string path = LogDir.Substring(0, LogDir.Length - 6);
                    throw new Exception("无法创建Log文件夹,请在‘" + path + "’路径下创建Log文件夹，并赋Everyone的所有权限");
                }
            }
        }

        /// <summary>
        /// Adds one Allow rule for username with the right named by power: FullControl, ReadOnly
        /// (mapped to Read), Write or Modify.
        /// </summary>
        public static void SetPathAccessPower(string pathname, string username, string power)
        {
            //创建一个DirectoryInfo实例
            DirectoryInfo path = new DirectoryInfo(pathname);
            //取消文件属性并设为普通属性
            if ((path.Attributes & FileAttributes.ReadOnly) != 0)
            {
                path.Attributes = FileAttributes.Normal;
            }
            //获取该路径的访问控制列表(ACL)信息
            // Windows ACLs only: elsewhere the folder keeps the rights it was created with.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT) return;
            // AddAccessRule merges the new entry into the ACL read here, and SetAccessControl
            // writes it back, so existing rules are kept.
            DirectorySecurity dSecurity = path.GetAccessControl();
            switch (power)
            {
                case "FullControl":
                    //添加ACL条目，设置之为完全控制
                    dSecurity.AddAccessRule(new FileSystemAccessRule(username, FileSystemRights.FullControl, AccessControlType.Allow));
                    path.SetAccessControl(dSecurity);
                    break;
                case "ReadOnly":
                    //添加ACL条目，设置之为只读
                    dSecurity.AddAccessRule(new FileSystemAccessRule(username, FileSystemRights.Read, AccessControlType.Allow));
                    path.SetAccessControl(dSecurity);
                    break;
                case "Write":
                    //添加ACL条目，设置之为可写
                    dSecurity.AddAccessRule(new FileSystemAccessRule(username, FileSystemRights.Write, AccessControlType.Allow));
                    path.SetAccessControl(dSecurity);
                    break;
                case "Modify":
                    //添加ACL条目，设置之为修改
                    dSecurity.AddAccessRule(new FileSystemAccessRule(username, FileSystemRights.Modify, AccessControlType.Allow));
                    path.SetAccessControl(dSecurity);
                    break;
                // Any other power string, including differently cased names, leaves the ACL
                // unchanged without error.
                default:
                    break;
            }
        }
    }
}

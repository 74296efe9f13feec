/*
 * Appends timestamped lines to a per-day text file under a relative "log" folder, with all writers
 * serialized through one shared lock. On first use AddEventRec creates the folder and asks
 * SetPathAccessPower to grant Everyone write access. It then opens the day's file and appends one
 * line. The file name is rebuilt from the clock on every call, so entries move to a new file once
 * the date changes, with no stored state.
 */
using System;
using System.IO;

namespace MiraRen
{
    public class Log
    {
        private Log() { }

        /// <summary>
        /// This is a relative path, so the folder is resolved against the process's current working
        /// directory, not the executable's location.
        /// </summary>
        private static string LogDir = "log";
        /// <summary>
        /// The lock keeps concurrent calls from interleaving opens and writes on the same file;
        /// because it is public, outside code that locks this object also blocks logging.
        /// </summary>
        public static object _lock = new object();
        public static void AddEventRec(string message)
        {
            lock (_lock)
            {
                // This runs inside the lock, so two first calls cannot both try to create the
                // folder and set its access rules.
                EnsureLogDirExist();

                // OpenOrCreate without Append mode positions the stream at offset zero, so the
                // seek below is what makes each call add to the end instead of overwriting earlier
                // lines.
                using (System.IO.FileStream fs = new System.IO.FileStream(RetrieveTodaysLogFileName(), FileMode.OpenOrCreate, FileAccess.Write))
                {

                    fs.Seek(0, System.IO.SeekOrigin.End);
                    using (System.IO.StreamWriter sw = new System.IO.StreamWriter(fs)) //StreamWriter使用完毕后，会自动调用Dispose()，将内部数据刷新到FileStream内部缓冲区。
                    {
                        // Milliseconds follow the seconds after a space, and two spaces separate
                        // the stamp from the text, e.g. "... 14:03:07 042  message".
                        string str = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff") + "  " + message;
                        sw.WriteLine(str);
                        sw.Flush();  //将刷新StreamWriter内部缓冲区数据到FileStream内部缓冲区，默认此步骤在Dispose()内。
                        fs.Flush();  //将刷新FileStream内部缓冲区数据到操作系统，默认此步骤在Dispose()内。
                    }
                }
            }
        }

        private static string RetrieveTodaysLogFileName()
        {
            // Produces log\log followed by the yyyyMMdd date and .txt, read from the clock on
            // every call.
            return Path.Combine(LogDir, "log" + System.DateTime.Now.ToString("yyyyMMdd") + ".txt");
        }

        private static void EnsureLogDirExist()
        {
            if (!Directory.Exists(LogDir))
            {
                Directory.CreateDirectory(LogDir);
                // This runs only when the folder did not exist, so an existing folder's rights are
                // never changed here.
                SetPathAccessPower(LogDir, "Everyone", "Write");
            }
        }

        /// <summary>
        /// The power string is matched case-sensitively against four exact names, and any other
        /// value adds no rule.
        /// </summary>
        public static void SetPathAccessPower(string pathname, string username, string power) //"Write","everyone"
        {
            System.IO.DirectoryInfo di = new DirectoryInfo(pathname);
            // Assigning Normal replaces the whole attribute set rather than clearing only the
            // ReadOnly bit.
            if ((di.Attributes & FileAttributes.ReadOnly) != 0)
            {
                di.Attributes = FileAttributes.Normal;
            }

            // Windows ACLs only: elsewhere the folder keeps the rights it was created with.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT) return;
            // AddAccessRule adds an allow entry to the in-memory copy of the existing ACL, and
            // nothing reaches the disk until SetAccessControl runs in a matching case.
            System.Security.AccessControl.DirectorySecurity FolderSecurity = di.GetAccessControl();
            switch (power)
            {
                case "FullControl":
                    //设置为完全控制
                    FolderSecurity.AddAccessRule(new System.Security.AccessControl.FileSystemAccessRule(username,
                        System.Security.AccessControl.FileSystemRights.FullControl, System.Security.AccessControl.AccessControlType.Allow));
                    di.SetAccessControl(FolderSecurity);
                    break;
                case "ReadOnly":
                    //设置为只读
                    FolderSecurity.AddAccessRule(new System.Security.AccessControl.FileSystemAccessRule(username,
                        System.Security.AccessControl.FileSystemRights.Read, System.Security.AccessControl.AccessControlType.Allow));
                    di.SetAccessControl(FolderSecurity);
                    break;
                case "Write":
                    //设置为写入
                    FolderSecurity.AddAccessRule(new System.Security.AccessControl.FileSystemAccessRule(username,
                        System.Security.AccessControl.FileSystemRights.Write, System.Security.AccessControl.AccessControlType.Allow));
                    di.SetAccessControl(FolderSecurity);
                    break;
                case "Modify":
                    //设置为修改
                    FolderSecurity.AddAccessRule(new System.Security.AccessControl.FileSystemAccessRule(username,
                        System.Security.AccessControl.FileSystemRights.Modify, System.Security.AccessControl.AccessControlType.Allow));
                    di.SetAccessControl(FolderSecurity);
                    break;
                default:
                    break;
            }
            return;
        }
    }

}

/*
 * Appends timestamped error entries to a per-day text file in a Log folder under the application
 * base directory. WriterLog holds a static lock for the whole write. On first use it creates the
 * folder and then grants Everyone write access through SetPathAccessPower. The short WriterLog
 * overload records only the method name and parameters, with an empty message and stack trace.
 */
using System;
using System.IO;
using System.Security.AccessControl;

namespace MireLio.Common
{
    public static class LogProvider
    {
        /// <summary>
        /// Every WriterLog call shares this lock; because it is public, other code that locks on it
        /// also blocks logging.
        /// </summary>
        public static object _LockObject = new object();

        public static void WriterLog(Type errorSource, string errorMethod, string param, string message, string stackTrace)
        {
            // Serializes writers within this process only; other processes writing the same file
            // are not coordinated.
            lock (_LockObject)
            {
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                    // Runs only when the folder was just created, so permissions on an existing
                    // folder are left as they are.
                    SetPathAccessPower(path, "Everyone", "Write");
                }

                // The name follows branchwcf_yyyy-MM-dd.log using the local date, so a new file
                // begins each day.
                string fileName = Path.Combine(path, "branchwcf_" + DateTime.Today.ToString("yyyy-MM-dd") + ".log");
                using (FileStream fs = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.Write))
                {
                    // OpenOrCreate does not truncate the file; seeking to the end makes every
                    // entry append after the existing text.
                    fs.Seek(0, SeekOrigin.End);
                    using (StreamWriter writer = new StreamWriter(fs))
                    {
                        writer.WriteLine("来源: " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "  " + errorMethod);
                        // If message is null or empty, the stack trace is written in its place.
                        writer.WriteLine("描述: " + "参数：" + param + "，信息：" + (string.IsNullOrEmpty(message) ? stackTrace : message) + "");
                        writer.WriteLine(string.Empty);
                        writer.Flush();
                        fs.Flush();
                    }
                }
            }
        }

        /// <summary>
        /// Passes empty strings, so the description falls back to the empty stack trace and shows
        /// only the parameters.
        /// </summary>
        public static void WriterLog(Type errorSource, string errorMethod, string param)
        {
            WriterLog(errorSource, errorMethod, param, string.Empty, string.Empty);
        }

        //设置目录的访问权限
        //FullControl:用户可以查看、修改、移动、删除文件，创建多个文件，创建多个子目录，转移文件。
        //ReadOnly:用户可以打开子目录并且浏览子目录下的内容。
        //Write:用户可以在目录下创建其他目录，也可以在目录下创建和编写文件，用户可以改变文件/目录的属性，还可以查看目录的拥有者和访问权限。
        //Modify:用户具有Write的所有权限，还可以删除目录和目录下的文件。
        public static void SetPathAccessPower(string pathname, string username, string power)
        {
            DirectoryInfo  dirinfo = new DirectoryInfo(pathname);
            // Replacing the attributes with Normal clears ReadOnly together with any other
            // attribute flags.
            if((dirinfo.Attributes & FileAttributes.ReadOnly)!=0)
            {
                dirinfo.Attributes = FileAttributes.Normal;//使得该目录变得可写;
            }
            DirectorySecurity dirsecurity = dirinfo.GetAccessControl();
           
            // Power must match one of the four names exactly, including case; any other value adds
            // no rule and saves nothing, though the attribute change above has already been
            // applied.
            switch (power)
            {
                case "FullControl":
                    dirsecurity.AddAccessRule(new FileSystemAccessRule(username, FileSystemRights.FullControl, AccessControlType.Allow));
                    // AddAccessRule edits only the in-memory copy; SetAccessControl writes it back
                    // to the directory.
                    dirinfo.SetAccessControl(dirsecurity);
                    break;
                case "ReadOnly":
                    dirsecurity.AddAccessRule(new FileSystemAccessRule(username, FileSystemRights.Read, AccessControlType.Allow));
                    dirinfo.SetAccessControl(dirsecurity);
                    break;
                case "Write":
                    dirsecurity.AddAccessRule(new FileSystemAccessRule(username, FileSystemRights.Write, AccessControlType.Allow));
                    dirinfo.SetAccessControl(dirsecurity);
                    break;
                case "Modify":
                    dirsecurity.AddAccessRule(new FileSystemAccessRule(username, FileSystemRights.Modify, AccessControlType.Allow));
                    dirinfo.SetAccessControl(dirsecurity);
                    break;
            }
        }

    }
}

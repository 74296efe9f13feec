/*
 * Appends diagnostic text to files in a Log folder under the application's startup directory.
 * AddExceptionRec and AddEventRec share one daily file named by RetrieveTodaysLogFileName, while
 * AddInvoicePrintLog writes one file per sheet id. Each writer first calls EnsureLogDirExist,
 * which creates the folder and grants Everyone write rights through SetPathAccessPower. All writes
 * take the shared _lock, so entries from threads in this process do not interleave. Each write
 * opens the file, seeks to its end and closes it again, so no file stays open between calls.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Security.AccessControl;

namespace PriroVex
{
    public class AILogRecorder
    {
        /// <summary>
        /// Resolved once, when the class is first used; the daily log files live here.
        /// </summary>
        static string LogDir = Path.Combine(Application.StartupPath, "Log");

        /// <summary>
        /// Private constructor: the class is used only through its static members.
        /// </summary>
        AILogRecorder()
        {

        }


        /// <summary>
        /// Writes a framed block: a blank line, a timestamped star banner, the caller's
        /// description, source, method and parameters, the exception message, its stack trace, a
        /// closing banner and another blank line. ex must not be null, since its Message and
        /// StackTrace are read.
        /// </summary>
        public static void AddExceptionRec(string source, string method, string parms, string message, Exception ex)
        {

            lock (_lock)//lock object
            {
                EnsureLogDirExist();
                // OpenOrCreate together with the seek to the end turns the write into an append;
                // the file is created on the day's first entry.
                using (var fs = new FileStream(RetrieveTodaysLogFileName(), FileMode.OpenOrCreate, FileAccess.Write))
                {
                    fs.Seek(0, SeekOrigin.End);
                    using (var sw = new StreamWriter(fs))
                    {
                        sw.WriteLine(string.Empty);
                        sw.WriteLine(String.Format("************************{0}************************", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff")));

                        sw.WriteLine(String.Format("错误描述: {0}", message));
                        sw.WriteLine(String.Format("错 误 源: {0}", source));
                        sw.WriteLine(String.Format("错误方法: {0}", method));
                        sw.WriteLine(String.Format("参    数: {0}", parms));
                        // When there is an inner exception, its message is appended directly after
                        // the outer message, with no separator.
                        sw.WriteLine(String.Format("错误消息: {0}", ex.Message + (ex.InnerException == null ? "" : ex.InnerException.Message)));
                        sw.WriteLine(String.Format("调用堆栈: {0}", ex.StackTrace));
                        sw.WriteLine(String.Format("************************{0}************************", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff")));
                        sw.WriteLine(String.Empty);

                        // Flushing the writer pushes its buffered text into the stream, and
                        // flushing the stream writes it out before the lock is released.
                        sw.Flush();
                        fs.Flush();
                    }
                }
            }
        }

        public static void AddInvoicePrintLog(string SheetId, string PrintContext)
        {
            // Example: SheetId "A1" gives InvoicePrint_A1.log, so repeated prints of one sheet
            // accumulate in the same file.
            string fileName = String.Format("InvoicePrint_{0}.log", SheetId);
            
            lock (_lock)//lock object
            {
                EnsureLogDirExist();
                // The path is built from the startup path plus "\Log" rather than from LogDir; on
                // Windows both name the same folder.
                using (var fs = new FileStream(Path.Combine(Application.StartupPath + "\\Log", fileName), FileMode.OpenOrCreate, FileAccess.Write))
                {
                    fs.Seek(0, SeekOrigin.End);
                    using (var sw = new StreamWriter(fs))
                    {
                        sw.WriteLine(PrintContext);

                        sw.Flush();
                        fs.Flush();
                    }
                }
            }
        }

        public static void AddEventRec(string message)
        {
            lock (_lock)//lock object
            {
                EnsureLogDirExist();
                using (var fs = new FileStream(RetrieveTodaysLogFileName(), FileMode.OpenOrCreate, FileAccess.Write))
                {
                    fs.Seek(0, SeekOrigin.End);
                    using (var sw = new StreamWriter(fs))
                    {

                        //include time
                        string writeMsgst = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff") + "  " + message;
                        // Each event takes one line: the millisecond timestamp, two spaces, then
                        // the message.
                        sw.WriteLine(writeMsgst);
                        sw.Flush();
                        fs.Flush();
                    }
                }
            }
        }

        /// <summary>
        /// The name is AIlog followed by the current local date as yyyyMMdd and .txt, so a new file
        /// starts after local midnight.
        /// </summary>
        static string RetrieveTodaysLogFileName()
        {
            return Path.Combine(LogDir, "AIlog" + DateTime.Now.ToString(@"yyyyMMdd") + ".txt");
        }

        /// <summary>
        /// Rights are granted only when the folder is created here; a folder that already exists
        /// keeps its current rights.
        /// </summary>
        public static void EnsureLogDirExist()
        {
            if (!Directory.Exists(LogDir))
            {
                Directory.CreateDirectory(LogDir);
                SetPathAccessPower(LogDir, @"Everyone", "Write");
            }
        }

        /// <summary>
        /// Clears a read-only attribute. Then, on Windows NT only, adds one Allow rule for username
        /// that matches power: FullControl, ReadOnly (read), Write or Modify. Any other power
        /// string adds no rule.
        /// </summary>
        public static void SetPathAccessPower(string pathname, string username, string power)
        {
            DirectoryInfo info = new DirectoryInfo(pathname);
            if ((info.Attributes & FileAttributes.ReadOnly) != 0)
            {
                // Assigning Normal replaces every attribute, not just the read-only bit.
                info.Attributes = FileAttributes.Normal;
            }
            // Windows ACLs only: elsewhere the folder keeps the rights it was created with.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT) return;
            DirectorySecurity dSecurity = info.GetAccessControl();
            switch (power)
            {
                case "FullControl":
                    dSecurity.AddAccessRule(new FileSystemAccessRule(username,
                        FileSystemRights.FullControl,
                        AccessControlType.Allow));
                    info.SetAccessControl(dSecurity);
                    break;
                case "ReadOnly":
                    dSecurity.AddAccessRule(new FileSystemAccessRule(username,
                        FileSystemRights.Read,
                        AccessControlType.Allow));
                    info.SetAccessControl(dSecurity);
                    break;
                case "Write":
                    dSecurity.AddAccessRule(new FileSystemAccessRule(username,
                        FileSystemRights.Write,
                        AccessControlType.Allow));
                    info.SetAccessControl(dSecurity);
                    break;
                case "Modify":
                    dSecurity.AddAccessRule(new FileSystemAccessRule(username,
                        FileSystemRights.Modify,
                        AccessControlType.Allow));
                    info.SetAccessControl(dSecurity);
                    break;
            }
        }

        /// <summary>
        /// Shared by all three writers; because it is public, other code can lock on it too.
        /// </summary>
        public static object _lock = new object();

    }
}

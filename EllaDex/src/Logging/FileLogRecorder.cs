/*
 * Appends exception and event records as text blocks to one log file per day in a Log folder
 * beside the application, creating the folder on demand. Each call opens the day's file, seeks to
 * its end, writes a block framed by timestamp lines, and closes it, so nothing is held open
 * between calls.
 */
using System;
using System.IO;
using System.Windows.Forms;
namespace EllaDex.Logging
{
    public class FileLogRecorder : ILogRecorder
    {
       
        /// <summary>
        /// Created on first access to Instance; the private constructor leaves Instance as the only
        /// way to obtain one.
        /// </summary>
        private static FileLogRecorder _instance;
        private readonly string _logDir = Path.Combine(Application.StartupPath,"Log");

        private FileLogRecorder()
        {
        }

        public static FileLogRecorder Instance
        {

            get { return _instance ?? (_instance = new FileLogRecorder()); }
        }

        public void AddExceptionRec(string source, string method, string parms, string message, Exception ex)
        {
            // FileStream does not create directories, so the folder must exist before the file is
            // opened.
            EnsureLogDirExist();

            string logFileName = RetrieveTodaysLogFileName();
            using (FileStream logStream = new FileStream(logFileName, FileMode.OpenOrCreate, FileAccess.Write))
            {
                // OpenOrCreate starts at offset 0, so seeking to the end makes the write append
                // rather than overwrite existing records.
                logStream.Seek(0, SeekOrigin.End);
                using (StreamWriter sw = new StreamWriter(logStream))
                {
                    sw.WriteLine(string.Empty);
                    sw.WriteLine(string.Format("************************{0}************************", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                    sw.WriteLine(string.Format("错误描述: {0}", message));
                    sw.WriteLine(string.Format("错 误 源: {0}", source));
                    sw.WriteLine(string.Format("错误方法: {0}", method));
                    sw.WriteLine(string.Format("参    数: {0}", parms));
                    // The inner exception's message is appended directly after the outer one with
                    // no separator, and only one level of inner exception is included.
                    sw.WriteLine(string.Format("错误消息: {0}", ex.Message + (ex.InnerException == null ? "" : ex.InnerException.Message)));
                    sw.WriteLine(string.Format("调用堆栈: {0}", ex.StackTrace));
                    sw.WriteLine(string.Format("************************{0}************************", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                    sw.WriteLine(string.Empty);
                    sw.Flush();

                    logStream.Flush();
                }
            }
        }

        public void AddEventRec(string source, string message)
        {
            EnsureLogDirExist();

            string logFileName = RetrieveTodaysLogFileName();
            using (FileStream logStream = new FileStream(logFileName, FileMode.OpenOrCreate, FileAccess.Write))
            {
                logStream.Seek(0, SeekOrigin.End);
                using (StreamWriter sw = new StreamWriter(logStream))
                {
                    sw.WriteLine(string.Empty);
                    sw.WriteLine(string.Format("************************{0}************************", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                    sw.WriteLine(string.Format("消息描述: {0}", message));
                    sw.WriteLine(string.Format("消 息 源: {0}", source));
                    sw.WriteLine(string.Format("************************{0}************************", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                    sw.WriteLine(string.Empty);
                    sw.Flush();

                    logStream.Flush();
                }
            }
        }

        private string RetrieveTodaysLogFileName()
        {
            // The name is log plus the eight-digit yyyyMMdd stamp of the current local date, so
            // records roll to a new file at local midnight.
            return Path.Combine(_logDir, "log" + DateTime.Now.ToString("yyyyMMdd") + ".txt");
        }

        private void EnsureLogDirExist()
        {
            if (!Directory.Exists(_logDir)) Directory.CreateDirectory(_logDir);
        }
    }
}

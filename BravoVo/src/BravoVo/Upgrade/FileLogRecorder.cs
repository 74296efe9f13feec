/*
 * Writes log entries as plain text into a daily file in a Log folder next to the executable. Each
 * public method creates the folder if needed, opens today's file, appends a block framed by
 * timestamp lines and closes the file again. No handle stays open between calls. Instances come
 * only through Instance, since the constructor is private.
 */
using System;
using System.IO;
using PriroVex.Service;
using System.Windows.Forms;

namespace BravoVo.Upgrade
{
    public class FileLogRecorder : ILogRecorder
    {
        /// <summary>
        /// Created on the first read of Instance and reused after that.
        /// </summary>
        private static FileLogRecorder _instance;

        public static FileLogRecorder Instance
        {
            get { return _instance ?? (_instance = new FileLogRecorder()); }
        }

        /// <summary>
        /// Application.StartupPath is the executable's folder, so logs go to its Log subfolder.
        /// </summary>
        private readonly string _logDir = Path.Combine(Application.StartupPath, "Log");

        private FileLogRecorder()
        {
        }

        public void AddExceptionRec(string source, string method, string parms, string message, Exception ex)
        {
            EnsureLogDirExist();
            // OpenOrCreate on its own starts writing at offset zero, over old text. The seek to
            // the end below turns each entry into an append.
            using (var fileStream = new FileStream(RetrieveTodaysLogFileName(), FileMode.OpenOrCreate, FileAccess.Write))
            {
                fileStream.Seek(0, SeekOrigin.End);
                using (var writer = new StreamWriter(fileStream))
                {
                    writer.WriteLine(string.Empty);
                    writer.WriteLine(string.Format("************************{0}************************",
                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                    writer.WriteLine(string.Format("错误描述: {0}", message));
                    writer.WriteLine(string.Format("错 误 源: {0}", source));
                    writer.WriteLine(string.Format("错误方法: {0}", method));
                    writer.WriteLine(string.Format("参    数: {0}", parms));
                    // The inner exception's message follows the outer one with no separator, and
                    // only one level of inner exception is read.
                    writer.WriteLine(string.Format("错误消息: {0}",
                        ex.Message + (ex.InnerException == null ? "" : ex.InnerException.Message)));
                    writer.WriteLine(string.Format("调用堆栈: {0}", ex.StackTrace));
                    writer.WriteLine(string.Format("************************{0}************************",
                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                    writer.WriteLine(string.Empty);
                    writer.Flush();
                    fileStream.Flush();
                }
            }
        }

        public void AddEventRec(string source, string message)
        {
            EnsureLogDirExist();
            using (var fileStream = new FileStream(RetrieveTodaysLogFileName(), FileMode.OpenOrCreate, FileAccess.Write))
            {
                fileStream.Seek(0, SeekOrigin.End);
                using (var writer = new StreamWriter(fileStream))
                {
                    writer.WriteLine(string.Empty);
                    // The header and footer each read DateTime.Now separately, so they can differ
                    // if the write crosses a second.
                    writer.WriteLine(string.Format("************************{0}************************",
                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                    writer.WriteLine(string.Format("消息描述: {0}", message));
                    writer.WriteLine(string.Format("消 息 源: {0}", source));
                    writer.WriteLine(string.Format("************************{0}************************",
                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                    writer.WriteLine(string.Empty);
                    writer.Flush();
                    fileStream.Flush();
                }
            }
        }

        private string RetrieveTodaysLogFileName()
        {
            // One file per local calendar day, named "log" plus yyyyMMdd plus ".txt", so the first
            // call after midnight starts a new file.
            return Path.Combine(_logDir, "log" + DateTime.Now.ToString("yyyyMMdd") + ".txt");
        }

        private void EnsureLogDirExist()
        {
            if (!Directory.Exists(_logDir))
            {
                Directory.CreateDirectory(_logDir);
            }
        }

   
    }
}

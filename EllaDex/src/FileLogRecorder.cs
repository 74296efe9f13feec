/*
 * Appends plain-text log records to a per-day file in a Log folder beside the application's
 * startup path. Callers reach the single shared recorder through Instance, then call AddEventRec
 * for messages or AddExceptionRec for failures. Each call makes sure the folder exists and builds
 * the current day's file name. It then opens the file, moves to its end and writes a blank line, a
 * timestamped star banner, the labelled fields, a closing banner and another blank line, and
 * closes the file again.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace EllaDex
{
    public class FileLogRecorder : ILogRecorder
    {
        private FileLogRecorder()
        {
        }

        public static FileLogRecorder Instance
        {
            // The recorder is created on first access and reused afterwards; the constructor is
            // private, so this property is the only way to get a recorder.
            get { return _instance ?? (_instance = new FileLogRecorder()); }
        }

        public void AddExceptionRec(string source, string method, string parms, string message, Exception ex)
        {
            EnsureLogDirExist();
            var fn = RetrieveTodaysLogFileName();
            // OpenOrCreate plus the seek to the end appends to an existing day file rather than
            // overwriting it from the start.
            using (var fs = new FileStream(fn, FileMode.OpenOrCreate, FileAccess.Write))
            {
                fs.Seek(0, SeekOrigin.End);
                using (var sw = new StreamWriter(fs))
                {
                    sw.WriteLine(string.Empty);
                    sw.WriteLine(string.Format("************************{0}************************",
                                               DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                    sw.WriteLine(string.Format("错误描述: {0}", message));
                    sw.WriteLine(string.Format("错 误 源: {0}", source));
                    sw.WriteLine(string.Format("错误方法: {0}", method));
                    sw.WriteLine(string.Format("参    数: {0}", parms));
                    // ex must not be null. The inner message is appended directly after the outer
                    // one with no separator, so "A" and "B" become "AB", and only one level of
                    // inner exception is read.
                    sw.WriteLine(string.Format("错误消息: {0}",
                                               ex.Message + (ex.InnerException == null
                                                                 ? ""
                                                                 : ex.InnerException.Message)));
                    sw.WriteLine(string.Format("调用堆栈: {0}", ex.StackTrace));
                    // DateTime.Now is read again here, so the closing banner can show a later
                    // second than the opening one.
                    sw.WriteLine(string.Format("************************{0}************************",
                                               DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                    sw.WriteLine(string.Empty);
                    sw.Flush();
                    fs.Flush();
                }
            }
        }

        public void AddEventRec(string source, string message)
        {
            EnsureLogDirExist();
            var fn = RetrieveTodaysLogFileName();
            using (var fs = new FileStream(fn, FileMode.OpenOrCreate, FileAccess.Write))
            {
                fs.Seek(0, SeekOrigin.End);
                using (var sw = new StreamWriter(fs))
                {
                    sw.WriteLine(string.Empty);
                    sw.WriteLine(string.Format("************************{0}************************",
                                               DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                    sw.WriteLine(string.Format("消息描述: {0}", message));
                    sw.WriteLine(string.Format("消 息 源: {0}", source));
                    sw.WriteLine(string.Format("************************{0}************************",
                                               DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                    sw.WriteLine(string.Empty);
                    sw.Flush();
                    fs.Flush();
                }
            }
        }

        /// <summary>
        /// The name is rebuilt on every call, so records written after midnight go to the next
        /// day's file, named log plus the yyyyMMdd date plus .txt.
        /// </summary>
        private string RetrieveTodaysLogFileName()
        {
            return Path.Combine(_logDir, "log" + DateTime.Now.ToString("yyyyMMdd") + ".txt");
        }

        /// <summary>
        /// This must run before the FileStream is opened, because opening a file in a missing
        /// folder throws instead of creating the folder.
        /// </summary>
        private void EnsureLogDirExist()
        {
            if (!Directory.Exists(_logDir)) Directory.CreateDirectory(_logDir);
        }

        private static FileLogRecorder _instance;
        /// <summary>
        /// The folder is fixed when the single instance is constructed, from the startup path at
        /// that moment.
        /// </summary>
        private readonly string _logDir = Path.Combine(Application.StartupPath, "Log");

    }
}

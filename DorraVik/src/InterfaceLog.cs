/*
 * Writes interface log records and empties payment-chain text files through static methods guarded
 * by one shared lock. AddEventRec first makes sure the log folder exists, creating it and granting
 * Everyone write access on first use. It then appends a timestamped record to a per-source,
 * per-day file. ClearEVTATIXLog truncates three fixed files under the startup folder when they
 * exist.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Security.AccessControl;
using JalnoVo;

namespace DorraVik
{
    public class InterfaceLog
    { 
        /// <summary>
        /// Root of the daily log files under the startup folder; EnsureLogDirExist creates it
        /// lazily.
        /// </summary>
        static string LogDir = Path.Combine(Application.StartupPath, "Log", "会员接口日志");
        
        //清零售支付结果反馈和二维码生成日志
        static string ClearEVTATIXPayLogDir = Path.Combine(Application.StartupPath, "evtatix_data\\pay_result.txt");
        static string ClearEVTATIXQrcodeLogDir = Path.Combine(Application.StartupPath, "evtatix_data\\qrcode.txt");
        static string ClearEVTATIXQuerryLogDir = Path.Combine(Application.StartupPath, "evtatix_data\\query_result.txt");

        /// <summary>
        /// Serialises clearing and appending inside this process; because it is public, other code
        /// can take the same lock.
        /// </summary>
        public static object _lock = new object();

        private InterfaceLog()
        { }

        /// <summary>
        /// 清除支付链的日志
        /// </summary>
        public static void ClearEVTATIXLog()
        {
            // Any failure while truncating, such as a file held open elsewhere, is swallowed, so
            // the caller never learns whether clearing worked.
            try
            {
                lock (_lock)
                {
                    //支付结果反馈
                    if (File.Exists(ClearEVTATIXPayLogDir))
                    {
                        // Because of the Exists check, a missing file stays missing, and
                        // OpenOrCreate only opens it here.
                        using (FileStream file = File.Open(ClearEVTATIXPayLogDir, FileMode.OpenOrCreate, FileAccess.Write))
                        {
                            file.Seek(0, SeekOrigin.Begin);
                            file.SetLength(0);
                        }
                    }

                    //生成二维码日志
                    if (File.Exists(ClearEVTATIXQrcodeLogDir))
                    {
                        using (FileStream file = File.Open(ClearEVTATIXQrcodeLogDir, FileMode.OpenOrCreate, FileAccess.Write))
                        {
                            file.Seek(0, SeekOrigin.Begin);
                            file.SetLength(0);
                        }
                    }
                    //查询订单结果
                    if (File.Exists(ClearEVTATIXQuerryLogDir))
                    {
                        using (FileStream file = File.Open(ClearEVTATIXQuerryLogDir, FileMode.OpenOrCreate, FileAccess.Write))
                        {
                            file.Seek(0, SeekOrigin.Begin);
                            file.SetLength(0);
                        }
                    }
                }
            }
            catch (Exception)
            {  
            }

        }
        /// <summary>
        /// 添加日志事件
        /// </summary>
        public static void AddEventRec(string sourceInfo, string message, bool isSend,string source)
        {
            // Unlike ClearEVTATIXLog, I/O errors here are not caught and reach the caller, though
            // the lock is still released.
            lock (_lock)
            {
                EnsureLogDirExist();
                // OpenOrCreate starts at offset zero, so without the seek below, new text would
                // overwrite the head of the file. FileShare.ReadWrite lets other handles use the
                // file meanwhile.
                using (FileStream file = new FileStream(RetrieveTodaysLogFileName(source), FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite))
                {
                    // 需要写入的内容，将会自动追加到文件的最后
                    file.Seek(0, SeekOrigin.End);
                    // 实例化一个StreamWriter类
                    using (StreamWriter sw = new StreamWriter(file))
                    {
                        sw.WriteLine(string.Format("************************{0}************************", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff")));
                        sw.WriteLine(string.Format("消 息 源: {0}", sourceInfo));
                        // The flag only picks the label in front of the message; the message
                        // itself is written as given.
                        if (isSend)
                        {
                            sw.WriteLine(string.Format("发送数据: {0}", message));
                        }
                        else
                        {
                            sw.WriteLine(string.Format("接受数据: {0}", message));
                        }
                        sw.WriteLine(string.Empty);
                        sw.Flush();
                        file.Flush();
                    }
                }
            }
        }
        private static string RetrieveTodaysLogFileName(string source)
        {
            // The file name is the source text directly followed by today's date in yyyy-MM-dd
            // form plus .txt, giving each source one file per day.
            return Path.Combine(LogDir, source + DateTime.Today.ToString("yyyy-MM-dd") + ".txt");
        }
        private static void EnsureLogDirExist()
        {
            // Permissions are set only when the folder is created here; an existing folder keeps
            // whatever rights it has.
            if (!Directory.Exists(LogDir))
            {
                Directory.CreateDirectory(LogDir);
                SetPathAccessPower(LogDir, "Everyone", "Write");
            }
        }
        
        /// <summary>
        /// Clears a read-only directory flag, then on Windows adds one Allow rule for the account
        /// with rights chosen by the power name.
        /// </summary>
        public static void SetPathAccessPower(string pathname, string username, string power)
        {
            DirectoryInfo directory = new DirectoryInfo(pathname);
            if ((directory.Attributes & FileAttributes.ReadOnly) != 0)
            {
                // Assigning Normal replaces the whole attribute set, so any other folder
                // attributes are dropped too.
                directory.Attributes = FileAttributes.Normal;
            }
            // Windows ACLs only: elsewhere the folder keeps the rights it was created with.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT) return;
            DirectorySecurity directorySecurity = directory.GetAccessControl();

            // Any power name other than the four below adds no rule and leaves the ACL untouched.
            switch (power)
            {
                case "FullControl":
                    directorySecurity.AddAccessRule(new FileSystemAccessRule(username, FileSystemRights.FullControl, AccessControlType.Allow));
                    directory.SetAccessControl(directorySecurity);
                    break;
                case "ReadOnly":
                    directorySecurity.AddAccessRule(new FileSystemAccessRule(username, FileSystemRights.Read, AccessControlType.Allow));
                    directory.SetAccessControl(directorySecurity);
                    break;
                case "Write":
                    directorySecurity.AddAccessRule(new FileSystemAccessRule(username, FileSystemRights.Write, AccessControlType.Allow));
                    directory.SetAccessControl(directorySecurity);
                    break;
                case "Modify":
                    directorySecurity.AddAccessRule(new FileSystemAccessRule(username, FileSystemRights.Modify, AccessControlType.Allow));
                    directory.SetAccessControl(directorySecurity);
                    break;
            }
        }

    }
}

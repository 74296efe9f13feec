/*
 * Extracts an upgrade archive into a target folder one entry at a time with SharpZipLib's
 * streaming ZipInputStream, raising ProgressChanged with values tagged ExtractPack, starting at 0.
 * Each entry's resolved folder and file path are checked against the target folder before anything
 * is written. File names that match any pattern in GlobalAsset.ReplaceFileWhiteList are left out.
 * Errors are logged through the injected ILogRecorder, shown through IMessageNotify and then
 * rethrown to the caller.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ICSharpCode.SharpZipLib.Zip;
using EllaDex.Util;

namespace EllaDex
{
    public class ZipService
    {
        /// <summary>
        /// Both dependencies are used only in the error paths, so a null one surfaces only when an
        /// exception is being reported.
        /// </summary>
        public ZipService(ILogRecorder logRecorder,IMessageNotify messageNotify)
        {
            LogRecorder = logRecorder;
            MessageNotify = messageNotify;
        }
        public event EventHandler<ProgressEventArgs> ProgressChanged;
        protected void OnProgressChanged(float progress)
        {
            if (ProgressChanged != null)
            {
                ProgressChanged(this,
                    new ProgressEventArgs("解压升级包",
                        progress, UpgradeOperType.ExtractPack));
            }
        }
        public IMessageNotify MessageNotify { get; protected set; }
        public ILogRecorder LogRecorder { get; protected set; }

        /// <summary>
        /// 解压文件压缩包
        /// </summary>
        /// <param name="srcFilePath">原文件路径</param>
        /// <param name="targetDirPath">解压文件的存放目录</param>
        /// <param name="pwd">压缩文件密码</param>
        public void ExtractPackFile(string srcFilePath, string targetDirPath, string pwd)
        {
            // Progress 0 is raised before the file is opened, so subscribers see the start even
            // when opening fails.
            OnProgressChanged(0);
            try
            {
                using (var readStream = File.OpenRead(srcFilePath))
                {
                    using (var zipInputStream = new ZipInputStream(readStream))
                    {
                        // An empty or null password keeps the stream's own default instead of
                        // setting "".
                        zipInputStream.Password = string.IsNullOrEmpty(pwd) ? zipInputStream.Password : pwd;
                        // Progress divides the archive bytes read so far by the compressed
                        // file length, so the value stays within 0..1.
                        long totalLength = readStream.Length;
                        long currLength = 0;

                        ZipEntry entry;
                        // 判断压缩文件是否已读取完，null代表没有文件块可供读取，到达文件块的最后
                        while ((entry = zipInputStream.GetNextEntry()) != null)
                        {
                            // 获取压缩文件块的相对名称（由于压缩包里可能有子目录，所以name可能是文件块的相对路径（如：filename\bin\config.ini），不单单指文件块的名称（如：config.ini））
                            var name = entry.Name;
                            var fileName = Path.GetFileName(name);//取得文件的名称
                            var dirName = Path.GetDirectoryName(name);//取得文件的目录
                            //target file path
                            var targetDirInUnZip = Path.Combine(targetDirPath, dirName ?? "");
                            try
                            {
                                // An entry name such as "..\outside\a.dll" resolves above
                                // targetDirPath and is rejected before any folder is created.
                                if (!IsInsideDirectory(targetDirPath, targetDirInUnZip))
                                {
                                    throw new InvalidDataException(string.Format("压缩包条目路径超出解压目录:{0}", name));
                                }
                                //如果文件不在白名单中不进行替换
                                //如果是目录亦进行处理
                                if (entry.IsDirectory || (!string.IsNullOrEmpty(fileName) && GlobalAsset.ReplaceFileWhiteList.All(t => !Regex.IsMatch(fileName, t, RegexOptions.IgnoreCase))))
                                {
                                    //没有此目录，则新建一个
                                    if (!Directory.Exists(targetDirInUnZip))
                                    {
                                        //目录(文件夹)不存在时新建
                                        var unzipDir = Directory.CreateDirectory(targetDirInUnZip);
                                        //清除文件夹只读属性
                                        var fileSysInfos = unzipDir.GetFileSystemInfos();
                                        // Read-only attributes on the new folder's contents are
                                        // reset to Normal, so they do not block later writes.
                                        foreach (var fileSysInfo in fileSysInfos)
                                        {
                                            if ((fileSysInfo.Attributes & FileAttributes.ReadOnly) != 0)
                                            {
                                                fileSysInfo.Attributes = FileAttributes.Normal;
                                            }
                                        }
                                    }

                                    //假如不是文件夹，而是文件则进行文件创建操作
                                    if (!entry.IsDirectory)
                                    {
                                        // unzip file
                                        var targetFilePath = Path.Combine(targetDirInUnZip, fileName);
                                        // The full file path is checked as well, because the file
                                        // name is joined onto the already checked folder.
                                        if (!IsInsideDirectory(targetDirPath, targetFilePath))
                                        {
                                            throw new InvalidDataException(string.Format("压缩包条目路径超出解压目录:{0}", name));
                                        }
                                        // File.Create overwrites any existing file of that name,
                                        // which is how extracted files replace the old ones.
                                        using (var fileStream = File.Create(targetFilePath))
                                        {
                                            // A 50 KB buffer is copied in a loop. Read returns 0
                                            // at the end of the current entry, not of the whole
                                            // archive.
                                            var data = new byte[1024 * 50];
                                            var readBytesCount = zipInputStream.Read(data, 0, data.Length);
                                            while (readBytesCount > 0)
                                            {
                                                fileStream.Write(data, 0, readBytesCount);
                                                readBytesCount = zipInputStream.Read(data, 0, data.Length);
                                            }
                                        }

                                        // The new file is set to Normal so it is not left
                                        // read-only.
                                        File.SetAttributes(targetFilePath, FileAttributes.Normal);
                                    }
                                }
                                //累加并继续读下个文件基本信息
                                currLength = readStream.Position;
                                OnProgressChanged((float)currLength / totalLength);
                            }
                            catch (Exception ex)
                            {
                                LogRecorder.AddExceptionRec("ZipService",
                                    "ExtractPackFile", "",
                                    "解压升级包写入出现异常", ex);
                                MessageNotify.NotifyUi(
                                    string.Format("解压升级包写入出现异常:{0}",
                                    ExceptionAnalyst.Simplify(ex)));
                                // The rethrow reaches the outer catch, so a write failure is
                                // logged and shown to the user twice: once as a write error and
                                // once as a read error.
                                throw;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogRecorder.AddExceptionRec("ZipService",
                    "ExtractPackFile", "",
                    "解压升级包读取出现异常", ex);
                MessageNotify.NotifyUi(
                         string.Format("解压升级包读取出现异常:{0}",
                         ExceptionAnalyst.Simplify(ex)));
                throw;
            }
        }

        private static bool IsInsideDirectory(string baseDirPath, string path)
        {
            var baseFull = Path.GetFullPath(string.IsNullOrEmpty(baseDirPath) ? "." : baseDirPath)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            var pathFull = Path.GetFullPath(string.IsNullOrEmpty(path) ? "." : path)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            return string.Equals(pathFull, baseFull, StringComparison.OrdinalIgnoreCase)
                || pathFull.StartsWith(baseFull + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }
    }
}

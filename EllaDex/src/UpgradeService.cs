/*
 * Runs a one-shot upgrade of a POS program. The constructor reads the installed client version and
 * asks the server for the latest one; if NeedUpgrade holds, StartUpgrade then downloads the
 * package (or reuses one downloaded earlier), extracts it, checks its version, backs up the
 * program, replaces its files and relaunches it, and finally ends the process. The steps share
 * UpgradeEntry, which maps each package path to its extraction folder, and the UpgradeHasError
 * flag. Each step returns at once when the flag is set, so one failure skips the steps after it.
 * Progress goes out through ProgressChanged, and problems go to the injected logger and notifier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using ElleRio.Upgrade;
using ElleRio.Upgrade.Enums;
using EllaDex.Global;
using EllaDex.Util;
using System.Text.RegularExpressions;
using ElleRio.Upgrade.BaseInfo;

namespace EllaDex
{
    /// <summary>
    /// 升级服务.
    /// </summary>
    class UpgradeService
    {
        #region 字段
        /// <summary>
        /// Backing field for UpgradeHasError: any failing step sets it to true, and only ResetFlage
        /// at the start of StartUpgrade clears it.
        /// </summary>
        private bool _upgradeHasError;
        /// <summary>
        /// Filled on the first read of PosAppBackUpPath and then kept, so the backup and the
        /// restore in ReplacePosFiles use the same folder name even as the clock moves on.
        /// </summary>
        private string _posAppBackUpPath;
        #endregion


        #region 构造函数
        /// <summary>
        /// Uses the shared Notify message box and the file logger.
        /// </summary>
        public UpgradeService(string downloadDir)
            : this(downloadDir, Notify.Instance, FileLogRecorder.Instance)
        {
        }
        /// <summary>
        /// Version lookup runs here, so building the service already contacts the server.
        /// NeedUpgrade and StartUpgrade rely on ClientVersion and ServerVersion being set by the
        /// time they run.
        /// </summary>
        public UpgradeService(string downloadDir, IMessageNotify messageNotify, ILogRecorder logRecorder)
        {
            this.DownloadDir = downloadDir;
            this.MessageNotify = messageNotify;
            this.LogRecorder = logRecorder;

            //初始化版本信息
            RetrieveVersionBeforeUpgrade();
        }
        #endregion


        #region 方法
        /// <summary>
        /// 开始升级
        /// </summary>
        public void StartUpgrade()
        {
            // NeedUpgrade is read once here and may show message boxes itself. When it is false,
            // control falls through to CloseUpgradeApp, so the process exits either way.
            if (NeedUpgrade)
            {
                try
                {
                    ResetFlage();

                    // With these defaults an unreadable setting leaves version empty, and an empty
                    // version forces a fresh download below.
                    string downloadZipPackageFlag = "1";
                    string version = "";
                    try//支持2016V1.7.6或之前的版本（无此方法）
                    {
                        // If either read throws, the failure is only logged and the values read
                        // before it (or the defaults) stay in effect.
                        downloadZipPackageFlag = new SysDao().getSysSettingValue("DownloadZipPackageFlag");
                        version = new SysDao().getSysSettingValue("hasDownloadZipPackageVersion");
                    }
                    catch (Exception e2)
                    {
                        LogRecorder.AddEventRec("获取设置项失败", e2.Message);
                    }
                    LogRecorder.AddEventRec("判断是否需要下载升级包", "hasDownloadZipPackageVersion：" + version + ",ServerVersion.ServerVersion:" + ServerVersion.ServerVersion);
                    //需下载升级包：未静默下载 或 已静默下载的升级包版本与服务端不同
                    if (downloadZipPackageFlag != "1" || version == "" || version != ServerVersion.ServerVersion)
                    {
                        // Deletes and recreates DownloadDir before a fresh download, so leftover
                        // files and older extraction folders are not picked up.
                        ClearTempExtractFolders();
                        //下载升级包
                        DownloadUpgradeZipPackage();
                    }
                    else
                    {
                        // The reuse branch rebuilds UpgradeEntry from the server's file list. It
                        // expects an earlier download to have placed each file in DownloadDir
                        // under its bare file name. Example: a server entry ending in "pkg\a.zip"
                        // becomes the key DownloadDir\a.zip, with an empty value that extraction
                        // fills in later.
                        UpgradeEntry = new UpgradeEntry() { ServerInfo = ServerVersion, ExtractRootDirPath = DownloadDir };
                        foreach (string item in ServerVersion.Files)
                        {
                            FileInfo fi = new FileInfo(item);
                            string path = Path.Combine(DownloadDir, fi.Name);
                            // Server entries that share a file name collapse into one key.
                            if (!this.UpgradeEntry.DictPackPath.ContainsKey(path))
                            {
                                
                                this.UpgradeEntry.DictPackPath.Add(path, "");
                            }
                        }
                    }
                    // Clears the recorded silent-download version before extraction, so a later
                    // run that reads this setting takes the download branch.
                    new SysDao().UpdateSysSetting("hasDownloadZipPackageVersion", "", "静默下载的版本号", "", "静默下载的版本号");
                    
                    //解压升级压缩包
                    ExtractUpgradeZipPackage();
                    //判断下载的升级包版本是否正确
                    CheckUpgradePackageVersion();
                    //备份现有的程序文件
                    BackUpPosFiles();
                    //替换升级程序
                    ReplacePosFiles();
                    //启动离线POS程序
                    LaunchPosApp();
                }
                catch (Exception e)
                {
                    // Catches exceptions that escape a step, including a throw from the restore in
                    // ReplacePosFiles. It logs them, sets the error flag and tells the user; the
                    // process still exits below.
                    LogRecorder.AddEventRec("StartUpgrade升级报错", e.Message);
                    this.UpgradeHasError = true;
                    MessageNotify.NotifyUi(string.Format("升级出现异常:{0}", ExceptionAnalyst.Simplify(e)));
                }
            }

            // Runs in every case and ends the process with Environment.Exit, so no code after
            // StartUpgrade in the caller runs.
            CloseUpgradeApp();
        }

        /// <summary>
        /// 获取版本信息
        /// </summary>
        private void RetrieveVersionBeforeUpgrade()
        {
            // Both versions are always fetched. The switch below only logs the server's verdict;
            // NeedUpgrade makes the actual decision.
            LogRecorder.AddEventRec("开始获取客户端版本信息", "UpgradeService.RetrieveVersionBeforeUpgrade");
            //获取客户端版本
            ClientVersion = VersionRetriever.GetClientPosVersionInAppExeFile(GlobalAsset.PosAppExePath);
            LogRecorder.AddEventRec("客户端版本信息：" + ClientVersion.ClientVersion, "UpgradeService.RetrieveVersionBeforeUpgrade");

            //获取服务器端版本
            LogRecorder.AddEventRec("开始获取服务端最新版本信息", "UpgradeService.RetrieveVersionBeforeUpgrade");
            //带参数ClientInfo是为了除了获取服务端的版本，还可以检验下载服务ip、检验下载服务文件存在否、同时还可以返回服务端的升级文件夹
            ServerVersion = VersionRetriever.GetServerVersion(ClientVersion);
            LogRecorder.AddEventRec("服务器端版本信息：" + ServerVersion.ServerVersion, "UpgradeService.RetrieveVersionBeforeUpgrade");
            // NeedUpgrade acts only on SystemUpgrade; the other cases here are only logged.
            switch (ServerVersion.UpgradeType)
            {
                //如果是这些异常则记录日志
                case UpgradeType.VersionInfoError:
                    LogRecorder.AddEventRec("服务器端检查版本号出现异常", "UpgradeService.RetrieveVersionBeforeUpgrade");

                    break;
                case UpgradeType.PackageMissingInUpgradeFolder:
                    LogRecorder.AddEventRec(string.Format("服务器端的升级文件夹{0}中没有找到升级压缩包", ServerVersion.UpgradeFoder), "UpgradeService.RetrieveVersionBeforeUpgrade");

                    break;
                case UpgradeType.UpgradeFolderMissing:
                    LogRecorder.AddEventRec(string.Format("服务器端的升级文件夹中没有找到升级文件夹{0}", ServerVersion.UpgradeFoder), "UpgradeService.RetrieveVersionBeforeUpgrade");

                    break;
                case UpgradeType.Uptodate:
                    LogRecorder.AddEventRec("客户端版本已经最新，不需要升级", "UpgradeService.RetrieveVersionBeforeUpgrade");
                    break;
                case UpgradeType.GetVersionFailure:
                    LogRecorder.AddEventRec("服务器端检查版本号失败", "UpgradeService.RetrieveVersionBeforeUpgrade");
                    break;
                default:
                    // Types not listed above are not logged at all, apart from SystemUpgrade.
                    if (ServerVersion.UpgradeType == UpgradeType.SystemUpgrade)
                    {
                        LogRecorder.AddEventRec("客户端需要升级到版本：" + ServerVersion.ServerVersion, "UpgradeService.RetrieveVersionBeforeUpgrade");
                    }
                    break;
            }
        }

        /// <summary>
        /// 重置错误标志位
        /// </summary>
        private void ResetFlage()
        {
            // Must run before the steps, because each step returns early when the flag is set.
            // Setting the flag to false writes no failure time stamp.
            this.UpgradeHasError = false;
            LogRecorder.AddEventRec("开始升级...", "UpgradeService.ResetFlage");
        }

        /// <summary>
        /// 清除历史的压缩包文件夹
        /// </summary>
        private void ClearTempExtractFolders()
        {
            if (UpgradeHasError) return;
            try
            {
                if (System.IO.Directory.Exists(this.DownloadDir))
                {
                    LogRecorder.AddEventRec("删除历史压缩包解压文件夹", "UpgradeService.ClearTempExtractFolders");
                    // The recursive delete also removes earlier extraction folders, since
                    // GetExtractTargetDir creates them next to the package files in this folder.
                    System.IO.Directory.Delete(this.DownloadDir, true);
                }
                LogRecorder.AddEventRec("创建压缩包解压文件夹", "UpgradeService.ClearTempExtractFolders");
                System.IO.Directory.CreateDirectory(this.DownloadDir);
            }
            catch (System.IO.IOException)
            {
                //忽略文件正在被使用的异常
            }
            catch (Exception e)
            {
                // Other failures are logged but also leave the flag unset.
                LogRecorder.AddExceptionRec("UpgradeService", "ClearTempExtractFolders", "", "删除历史压缩文件夹出现异常", e);
            }
        }

        /// <summary>
        /// 下载升级包
        /// </summary>
        private void DownloadUpgradeZipPackage()
        {
            if (this.UpgradeHasError) return;
            try
            {
                LogRecorder.AddEventRec("开始下载升级压缩包", "UpgradeService.DownloadUpgradeZipPackage");
                // The downloader is built from ServerVersion and returns the UpgradeEntry that
                // every later step reads. Its progress events are passed on unchanged to this
                // service's ProgressChanged.
                KmFileDownloader fileDownLoader = new KmFileDownloader(ServerVersion);
                fileDownLoader.ProgressChanged +=
                    (object o, ProgressEventArgs args) => OnProgressChanged(args);
                this.UpgradeEntry = fileDownLoader.Download(DownloadDir);

                LogRecorder.AddEventRec("升级压缩包下载完成", "UpgradeService.DownloadUpgradeZipPackage");
            }
            catch (Exception e)
            {
                // A failed download sets the flag, so extraction and every later step are skipped.
                this.UpgradeHasError = true;
                LogRecorder.AddExceptionRec("UpgradeService", "StartUpgrade", "", "下载文件出现异常", e);
                MessageNotify.NotifyUi(string.Format("下载升级压缩包出现异常:{0}", ExceptionAnalyst.Simplify(e)));
            }
        }

        /// <summary>
        /// 解压升级压缩包
        /// </summary>
        private void ExtractUpgradeZipPackage()
        {
            if (this.UpgradeHasError) return;

            try
            {
                ZipService zs = new ZipService(LogRecorder, MessageNotify);
                zs.ProgressChanged += (object o, ProgressEventArgs args) => OnProgressChanged(args);

                // The loop walks over a copy of the map, so its enumeration does not depend on the
                // writes to DictPackPath made inside it.
                Dictionary<string, string> dict =
                        this.UpgradeEntry.DictPackPath.Keys.ToDictionary(key => key, key => this.UpgradeEntry.DictPackPath[key]);

                LogRecorder.AddEventRec("开始解压升级包", "UpgradeService.ExtractUpgradeZipPackage");
                foreach (string key in dict.Keys)
                {
                    // Each package gets its own time-stamped folder next to the zip file. The map
                    // then records package path → extraction folder, which the version check and
                    // the replacement read.
                    string extractTargetDir = GetExtractTargetDir(key);
                    this.UpgradeEntry.DictPackPath[key] = extractTargetDir;

                    //压缩包解码密钥，离线pos升级包统一使用同一密钥
                    zs.ExtractPackFile(key, extractTargetDir, "<zip-package-password>");
                }
                LogRecorder.AddEventRec("升级包解压完成", "UpgradeService.ExtractUpgradeZipPackage");
            }
            catch (Exception e)
            {
                // A failed extraction is logged without a message box, but the flag still stops
                // the remaining steps.
                LogRecorder.AddExceptionRec("UpgradeService", "ExtractUpgradeZipPackage", "", "解压升级包出现异常", e);
                this.UpgradeHasError = true;
            }
        }

        /// <summary>
        /// 获取解压目标文件夹路径
        /// </summary>
        /// <param name="filePath">压缩文件路径</param>
        /// <returns>解压目标文件夹路径</returns>
        private string GetExtractTargetDir(string filePath)
        {
            // Returns an empty path once the error flag is set.
            if (this.UpgradeHasError) return "";

            // A missing package file sets the flag and notifies the user; a path is still built
            // and returned below.
            if (false == File.Exists(filePath))
            {
                this.UpgradeHasError = true;
                Exception ex = new FileNotFoundException(string.Format("压缩文件未找到:{0}", filePath));
                LogRecorder.AddExceptionRec("UpgradeService", "GetExtractTargetDir", "", "获取解压目标路径出现异常", ex);
                MessageNotify.NotifyUi(string.Format("获取解压目标路径出现异常:{0}", ExceptionAnalyst.Simplify(ex)));
            }

            FileInfo zipFile = new FileInfo(filePath);
            string parentDir = Path.GetDirectoryName(filePath);
            // Example: C:\dl\pack.zip yields the folder name ZipTemp_pack.zip_ followed by a
            // 14-digit yyyyMMddHHmmss stamp, placed in C:\dl.
            string targetDir = string.Format("{0}{1}_{2}", "ZipTemp_", zipFile.Name, DateTime.Now.ToString("yyyyMMddHHmmss"));
            // GetDirectoryName returns null for a root path; the ?? then makes the result a
            // relative folder name.
            return System.IO.Path.Combine(parentDir ?? "", targetDir);
        }

        /// <summary>
        /// 验证升级包是否是服务端需要的版本
        /// </summary>
        private void CheckUpgradePackageVersion()
        {
            if (this.UpgradeHasError) return;

            // Reports progress 0, 0.5 and 1.0 under CheckPackVersion as the check moves along.
            OnProgressChanged("检验升级包版本信息", 0.0f, UpgradeOperType.CheckPackVersion);
            LogRecorder.AddEventRec("开始验证下载的升级包的版本信息", "UpgradeService.CheckUpgradePackageVersion");

            string expectedNewVersionNo = ServerVersion.ServerVersion;
            Dictionary<string, string>.KeyCollection keyCollection = this.UpgradeEntry.DictPackPath.Keys;
            // An empty map means no package was downloaded or listed, so the upgrade stops here.
            if (keyCollection.Count == 0)
            {
                Exception ex = new Exception("升级包的数目为0，未下载升级包");
                LogRecorder.AddExceptionRec("UpgradeService", "CheckUpgradePackageVersion", "", "判断升级包版本匹配出现异常", ex);
                MessageNotify.NotifyUi(string.Format("判断升级包版本匹配出现异常:{0}", ExceptionAnalyst.Simplify(ex)));
                this.UpgradeHasError = true;
                return;
            }

            // Only the first package in the map's enumeration order is checked. The variable holds
            // that package's extraction folder, not a key.
            string keyOfDownLoadZip = this.UpgradeEntry.DictPackPath[keyCollection.ToList<string>()[0]];
            OnProgressChanged("检验升级包版本信息", 0.5f, UpgradeOperType.CheckPackVersion);
            if (keyOfDownLoadZip != null && Directory.Exists(keyOfDownLoadZip))
            {
                // Reads the version of the extracted program, taken from its folder.
                ClientInfo newVersion = VersionRetriever.GetClientPosVersionInAppDir(keyOfDownLoadZip);
                string toCheckNewVersionNo = newVersion.ClientVersion;

                //去掉附加内容
                if (toCheckNewVersionNo.IndexOf("[") > 0)
                    toCheckNewVersionNo = toCheckNewVersionNo.Substring(0, toCheckNewVersionNo.IndexOf("["));
                // Both strings lose everything from the first "[" onward, but only when "[" is not
                // the first character. Example: "V01.2.3[test]" is compared as "V01.2.3".
                if (expectedNewVersionNo.IndexOf("[") > 0)
                    expectedNewVersionNo = expectedNewVersionNo.Substring(0, expectedNewVersionNo.IndexOf("["));
                // The comparison ignores surrounding spaces and is case-sensitive. One specific
                // expected version string skips the mismatch check entirely.
                if ((toCheckNewVersionNo.Trim() != expectedNewVersionNo.Trim()) && (expectedNewVersionNo != "V10.2019.04.30.01"))
                {
                    Exception ex = new Exception(string.Format("新版本号应该是 {0} ，实际是 {1}", expectedNewVersionNo, newVersion.ClientVersion));
                    LogRecorder.AddExceptionRec("UpgradeService", "CheckUpgradePackageVersion", "", "下载的新版本与预期版本号不一致", ex);
                    MessageNotify.NotifyUi(string.Format("新版本有误:{0}", ExceptionAnalyst.Simplify(ex)));

                    this.UpgradeHasError = true;
                }
                else
                {
                    LogRecorder.AddEventRec("升级包版本信息正常:" + newVersion.ClientVersion, "UpgradeService.CheckUpgradePackageVersion");
                }
            }
            else
            {
                // Reached when the first package has no extraction folder on disk, for example
                // when extraction failed partway.
                Exception ex = new Exception(string.Format("路径{0}没有找到解压后的升级包", keyOfDownLoadZip));
                LogRecorder.AddExceptionRec("UpgradeService", "CheckUpgradePackageVersion", "", "判断升级包版本匹配出现异常", ex);
                MessageNotify.NotifyUi(string.Format("判断升级包版本匹配出现异常:{0}", ExceptionAnalyst.Simplify(ex)));

                this.UpgradeHasError = true;
            }

            // The final 1.0 progress is reported even after a failed check.
            OnProgressChanged("检验升级包版本信息", 1.0f, UpgradeOperType.CheckPackVersion);
        }

        /// <summary>
        /// 备份现有的程序文件
        /// </summary>
        private void BackUpPosFiles()
        {
            if (this.UpgradeHasError) return;

            OnProgressChanged("备份程序", 0.0f, UpgradeOperType.BackupPosFiles);
            LogRecorder.AddEventRec("开始备份离线POS升级包", "UpgradeService.BackUpPosFiles");

            // The POS root must exist and have a parent folder, because backups are created as
            // sibling folders named after the root.
            if (false == Directory.Exists(GlobalAsset.PosAppRootPath))
            {
                Exception ex = new ArgumentException(string.Format("未找到离线POS程序根目录:{0}", GlobalAsset.PosAppRootPath));
                LogRecorder.AddExceptionRec("UpgradeService", "BackUpPosFiles", "", "离线POS程序根目录不存在", ex);
                MessageNotify.NotifyUi(string.Format("离线POS程序根目录不存在:{0}", ExceptionAnalyst.Simplify(ex)));

                this.UpgradeHasError = true;
                return;
            }

            DirectoryInfo currentAppRootDir = new DirectoryInfo(GlobalAsset.PosAppRootPath);
            // PosAppBackUpPath gives a sibling path "<root>_UpgradeBackUp_<client version>_<time
            // stamp>". It is fixed on this first read and reused by the restore in
            // ReplacePosFiles.
            DirectoryInfo backupRootDir = new DirectoryInfo(this.PosAppBackUpPath);

            DirectoryInfo parentAppRootDir = currentAppRootDir.Parent;
            if (parentAppRootDir != null)
            {
                //删除历史的备份
                DirectoryInfo[] historyBackupFolders = parentAppRootDir.GetDirectories(string.Format("*{0}*", "_UpgradeBackUp"));
                foreach (DirectoryInfo dirInfo in historyBackupFolders)
                {
                    dirInfo.Delete(true);
                }

                OnProgressChanged("备份程序", 0.5f, UpgradeOperType.BackupPosFiles);

            }
            else
            {
                Exception ex = new ArgumentException(string.Format("离线POS程序根目录:{0} 有误", GlobalAsset.PosAppRootPath));
                LogRecorder.AddExceptionRec("UpgradeService", "BackUpPosFiles", "", "离线POS程序根目录有误", ex);
                MessageNotify.NotifyUi(string.Format("离线POS程序根目录有误:{0}", ExceptionAnalyst.Simplify(ex)));
                this.UpgradeHasError = true;
                return;
            }

            //复制文件夹
            string sourceDir = GlobalAsset.PosAppRootPath;
            string backupDir = backupRootDir.FullName;
            // Per-file copy details go to the file logger, whatever logger was injected.
            ILogRecorder copyLogRecorder = FileLogRecorder.Instance;
            if (!Directory.Exists(backupDir))
            {
                Directory.CreateDirectory(backupDir);
            }

            // Top-level files whose full path matches any ReplaceFileWhiteList pattern (a
            // case-insensitive regex) are left out of the backup.
            IEnumerable<FileInfo> childFiles = Directory.GetFiles(sourceDir)
                .Where(fileName => !GlobalAsset.ReplaceFileWhiteList.Any(reg => Regex.IsMatch(fileName, reg, RegexOptions.IgnoreCase)))
                .Select(childFile => new FileInfo(childFile));
            foreach (FileInfo childFile in childFiles)
            {
                string targetFile = Path.Combine(backupDir, childFile.Name);
                copyLogRecorder.AddEventRec(childFile.Name + "是否存在：" + File.Exists(targetFile).ToString(), "CopyFolder");
                // Overwrites a file of the same name already in the backup folder.
                childFile.CopyTo(targetFile, true);
                copyLogRecorder.AddEventRec("复制文件：" + childFile.Name, "CopyFolder");
            }

            // Subfolders are filtered by the same patterns, tested against their full paths.
            IEnumerable<string> childDirs = Directory.GetDirectories(sourceDir)
                .Where(dirName => !GlobalAsset.ReplaceFileWhiteList.Any(reg => Regex.IsMatch(dirName, reg, RegexOptions.IgnoreCase)));
            foreach (string childDir in childDirs)
            {
                // Subfolders whose path ends in "print" (case-sensitive) are skipped as well; the
                // others are copied recursively.
                if (!childDir.EndsWith("print"))
                    FileUtil.CopyFolder(childDir, Path.Combine(backupDir, Path.GetFileName(childDir)), FileLogRecorder.Instance, true);
            }

            OnProgressChanged("备份程序", 1.0f, UpgradeOperType.BackupPosFiles);
            LogRecorder.AddEventRec("离线POS升级包备份完成,备份路径:" + backupRootDir.FullName, "UpgradeService.BackUpPosFiles");
        }

        /// <summary>
        /// 替换离线POS程序
        /// </summary>
        private void ReplacePosFiles()
        {
            if (this.UpgradeHasError) return;

            OnProgressChanged("升级程序", 0.0f, UpgradeOperType.ReplacePosFiles);
            LogRecorder.AddEventRec("开始替换离线POS程序", "UpgradeService.ReplacePosFiles");
            try
            {
                // Copies the first package's extraction folder, the same folder
                // CheckUpgradePackageVersion checked, over the POS root.
                FileUtil.CopyFolder(this.UpgradeEntry.DictPackPath[this.UpgradeEntry.DictPackPath.Keys.ToList<string>()[0]], GlobalAsset.PosAppRootPath, FileLogRecorder.Instance, true);
            }
            catch (Exception e)
            {
                //当升级过程中出现异常时（例如正在升级的文件为只读文件或没有权限，或旧程序进程未能终止导致新文件被占用），需要从备份恢复程序根目录。
                FileUtil.CopyFolder(this.PosAppBackUpPath, GlobalAsset.PosAppRootPath, FileLogRecorder.Instance, false);

                // The restore runs before logging. If the restore throws too, that exception
                // leaves this method and is caught in StartUpgrade.
                LogRecorder.AddExceptionRec("UpgradeService", "ReplacePosFiles", "", "替换离线POS程序出现异常", e);
                MessageNotify.NotifyUi(string.Format("升级程序出现异常:{0}", ExceptionAnalyst.Simplify(e)));
                this.UpgradeHasError = true;
            }
            // Completion progress and the "done" log entry are written even after a failed
            // replacement.
            OnProgressChanged("升级程序", 1.0f, UpgradeOperType.ReplacePosFiles);
            LogRecorder.AddEventRec("离线POS程序替换完成", "UpgradeService.ReplacePosFiles");
        }

        /// <summary>
        /// 启动离线POS程序
        /// </summary>
        private void LaunchPosApp()
        {
            if (this.UpgradeHasError) return;

            OnProgressChanged("启动离线POS程序", 0.0f, UpgradeOperType.LaunchPosApp);
            LogRecorder.AddEventRec("开始启动离线POS程序", "UpgradeService.LaunchPosApp");
            try
            {
                // Starts the program by its path. A failed launch is reported to the user but does
                // not set the error flag.
                System.Diagnostics.Process.Start(GlobalAsset.PosAppExePath);
                OnProgressChanged("启动离线POS程序", 1.0f, UpgradeOperType.LaunchPosApp);
                LogRecorder.AddEventRec("已经启动离线POS程序", "UpgradeService.LaunchPosApp");
            }
            catch (Exception e)
            {
                LogRecorder.AddExceptionRec("UpgradeService", "LaunchPosApp", "", "启动离线POS程序出现异常", e);
                MessageNotify.NotifyUi(string.Format("启动离线POS程序出现异常:{0}", ExceptionAnalyst.Simplify(e)));
            }
        }

        /// <summary>
        /// 关闭升级程序
        /// </summary>
        private void CloseUpgradeApp()
        {
            LogRecorder.AddEventRec("关闭离线POS升级程序", "UpgradeService.CloseUpgradeApp");
            // Exits with code 0 whether or not the upgrade succeeded.
            System.Environment.Exit(0);
        }

        /// <summary>
        /// Sorts a version string into a format: 1 for the first pattern, 2 for the second, and
        /// otherwise 3, or an exception when throwEx is true. Example: "V12.1234.56.78.90" gives 1
        /// and "V12.3.45.12345678" gives 2. The final groups differ in length, so no string matches
        /// both. Neither pattern is anchored at the start, so text before "V" is allowed.
        /// </summary>
        public int GetFormatOrder(string versionNo, bool throwEx = false)
        {
            if (Regex.IsMatch(versionNo, @"V[0-9]{2}\.[1-9][0-9]{3}\.[0-9]{2}\.[0-9]{2}\.[0-9]{2}$"))    //老格式版本：Vxx.yyyy.mm.dd.nn
            {
                return 1;
            }
            else if (Regex.IsMatch(versionNo, @"V[0-9]{2}\.[0-9]+\.[0-9]+\.[1-9][0-9]{7}$"))     //新格式版本：Vxx.Version.[Count-ClientBusi]+ Convert.ToInt32(DateTime.Now.Date.ToString("yyyyMMdd"))
            {
                return 2;
            }
            if (throwEx)
                throw new Exception("意外的版本号格式");
            else
                return 3;
           
        }
        #endregion

        #region 事件
        /// <summary>
        /// Invoked directly by OnProgressChanged, on whatever thread calls it. It carries the
        /// downloader's and extractor's forwarded progress as well as this class's own milestones
        /// from 0.0 to 1.0.
        /// </summary>
        public event EventHandler<ProgressEventArgs> ProgressChanged;

        protected void OnProgressChanged(ProgressEventArgs e)
        {
            if (ProgressChanged != null)
                ProgressChanged(this, e);
        }

        protected void OnProgressChanged(string title, float progress, UpgradeOperType operType)
        {
            OnProgressChanged(new ProgressEventArgs(title, progress, operType));
        }
        #endregion

        #region 属性
        /// <summary>
        /// 是否需要升级
        /// 
        /// 规则：
        /// 1.服务端版本的升级类型为系统升级
        /// 2.服务端的版本号字符串不为空
        /// 3.客户端的版本号字符串不为空
        /// 4.服务端的版本号大于客户端的版本号
        /// </summary>
        protected bool NeedUpgrade
        {
            get
            {
                try
                {
                    if (ServerVersion.UpgradeType == UpgradeType.SystemUpgrade && !String.IsNullOrEmpty(ServerVersion.ServerVersion) && !String.IsNullOrEmpty(ClientVersion.ClientVersion))
                    {
                        #region
                        // Both versions are in the old format: it strips "V" and the dots and
                        // compares the results as one long integer. Example: "V12.1234.56.78.90"
                        // becomes 121234567890. A server version lower than the client's is
                        // reported to the user, and the result is still false.
                        if (GetFormatOrder(ServerVersion.ServerVersion) == 1 &&
                        GetFormatOrder(ClientVersion.ClientVersion) == 1)
                        {
                            long serverOrder = long.Parse(ServerVersion.ServerVersion.ToUpper().Replace("V", "").Replace(".", ""));
                            long clientOrder = long.Parse(ClientVersion.ClientVersion.ToUpper().Replace("V", "").Replace(".", ""));

                            //获取到的服务端上的版本号比客户端上的版本号小
                            if (serverOrder < clientOrder)
                            {
                                LogRecorder.AddEventRec(string.Format("服务器端离线POS版本号异常:服务器端:{0}/客户端:{1}", ServerVersion.ServerVersion, ClientVersion.ClientVersion), "UpgradeService.NeedUpgrade");
                                MessageNotify.NotifyUi(string.Format("服务器端离线POS版本号异常:服务器端:{0}/客户端:{1}", ServerVersion.ServerVersion, ClientVersion.ClientVersion));
                            }
                            return (ServerVersion.UpgradeType == UpgradeType.SystemUpgrade && serverOrder > clientOrder);
                        }else if(GetFormatOrder(ServerVersion.ServerVersion) == 2 &&
                        GetFormatOrder(ClientVersion.ClientVersion) == 1)
                        {
                            // A new-format server version always upgrades an old-format client,
                            // with no numeric comparison.
                            return (ServerVersion.UpgradeType == UpgradeType.SystemUpgrade); 
                        }
                        else if (GetFormatOrder(ServerVersion.ServerVersion) == 2 &&
                        GetFormatOrder(ClientVersion.ClientVersion) == 2)
                        {
                            // Both versions are in the new format: it compares the second field,
                            // then the third on a tie. Example: server V10.5.3.x against client
                            // V10.5.2.y gives 5 = 5 and 3 > 2, so the result is true. The leading
                            // "Vxx" and the last field are ignored, so matching second and third
                            // fields give false.
                            string[] serVers = ServerVersion.ServerVersion.Split('.');
                            string[] cliVers = ClientVersion.ClientVersion.Split('.');
                            //获取到的服务端上的版本号比客户端上的版本号小
                            if (int.Parse(serVers[1]) < int.Parse(cliVers[1]) || (int.Parse(serVers[1]) == int.Parse(cliVers[1]) && int.Parse(serVers[2]) < int.Parse(cliVers[2])))
                            {
                                LogRecorder.AddEventRec(string.Format("服务器端离线POS版本号异常:服务器端:{0}/客户端:{1}", ServerVersion.ServerVersion, ClientVersion.ClientVersion), "UpgradeService.NeedUpgrade");
                                MessageNotify.NotifyUi(string.Format("服务器端离线POS版本号异常:服务器端:{0}/客户端:{1}", ServerVersion.ServerVersion, ClientVersion.ClientVersion));
                            }
                            return (ServerVersion.UpgradeType == UpgradeType.SystemUpgrade && (int.Parse(serVers[1]) > int.Parse(cliVers[1]) || (int.Parse(serVers[1]) == int.Parse(cliVers[1]) && int.Parse(serVers[2]) > int.Parse(cliVers[2]))));
                        }
                        else
                        {
                            // Any other mix, such as an old-format server with a new-format client
                            // or an unknown format, is reported and returns false.
                            LogRecorder.AddEventRec(string.Format("服务器端离线POS版本号异常:服务器端:{0}/客户端:{1}", ServerVersion.ServerVersion, ClientVersion.ClientVersion), "UpgradeService.NeedUpgrade");
                            MessageNotify.NotifyUi(string.Format("服务器端离线POS版本号异常:服务器端:{0}/客户端:{1}", ServerVersion.ServerVersion, ClientVersion.ClientVersion));
                            return (ServerVersion.UpgradeType == UpgradeType.SystemUpgrade && false);

                        }
                        #endregion
                    }
                    else
                    {
                        // Also reached when UpgradeType is not SystemUpgrade. The message box
                        // appears only when a version string is empty.
                        if(String.IsNullOrEmpty(ServerVersion.ServerVersion) || String.IsNullOrEmpty(ClientVersion.ClientVersion))
                        {
                            MessageNotify.NotifyUi(string.Format("服务器端离线POS版本号异常:服务器端:{0}/客户端:{1}", ServerVersion.ServerVersion, ClientVersion.ClientVersion));
                        }
                        return false;
                    }
                }
                catch (Exception e)
                {
                    // Any exception here, for example a number too large for int.Parse or a null
                    // version object, is logged, records a failure time stamp and makes the result
                    // false.
                    LogRecorder.AddExceptionRec("UpgradeService", "NeedUpgrade", "", "验证服务器端版本号确认是否需升级出现异常", e);

                    WriteFailureTimeStampToReg();

                    return false;
                }
            }
        }

        /// <summary>
        /// 写入失败时的时间戳
        /// </summary>
        private void WriteFailureTimeStampToReg()
        {
            SysDao sd = new SysDao();

            // Stores the current local time, formatted yyyy-MM-dd HH:mm:ss, in the
            // lastUpgradeFailure system setting.
            sd.UpdateSysSetting("lastUpgradeFailure", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "升级失败时间", "1", "升级失败时间");
        }

        protected bool UpgradeHasError
        {
            get
            {
                return this._upgradeHasError;
            }
            set
            {
                this._upgradeHasError = value;

                // Only assigning true writes the time stamp, and each such assignment writes it
                // again.
                if (value)
                {
                    WriteFailureTimeStampToReg();
                }
            }
        }

        /// <summary>
        /// Set by either the download branch or the reuse branch in StartUpgrade. DictPackPath keys
        /// are package paths, and their values become extraction folders during extraction.
        /// </summary>
        protected UpgradeEntry UpgradeEntry
        {
            get;
            set;
        }
        protected ServerInfo ServerVersion
        {
            get;
            set;
        }
        protected ClientInfo ClientVersion
        {
            get;
            set;
        }
        protected string DownloadDir
        {
            get;
            set;
        }
        protected IMessageNotify MessageNotify
        {
            get;
            set;
        }
        protected ILogRecorder LogRecorder
        {
            get;
            set;
        }
        protected string PosAppBackUpPath
        {
            get
            {
                // Built on the first read, which comes from BackUpPosFiles, and reused after that;
                // ClientVersion must be set by then.
                if (string.IsNullOrEmpty(this._posAppBackUpPath))
                {
                    this._posAppBackUpPath = GlobalAsset.PosAppRootPath + "_UpgradeBackUp_" + ClientVersion.ClientVersion + "_" + System.DateTime.Now.ToString("yyyyMMddHHmmss");
                }
                return this._posAppBackUpPath;
            }
        }
        protected string ExtractPackPath
        {
            get
            {
                // Returns the first package's extraction folder, or "" when there is no entry or
                // no package.
                if (this.UpgradeEntry == null || this.UpgradeEntry.DictPackPath.Keys.Count == 0) return "";
                return this.UpgradeEntry.DictPackPath[this.UpgradeEntry.DictPackPath.Keys.ToList<string>()[0]];
            }
        }

        #endregion
    }
}

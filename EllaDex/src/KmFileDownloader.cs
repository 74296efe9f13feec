using System;
using System.IO;
using ElleRio.Upgrade.BaseInfo;
using EllaDex.Util;

namespace EllaDex
{
    /// <summary>
    /// 通过升级服务分段(每段100KB)下载服务端列出的升级压缩包
    /// </summary>
    public class KmFileDownloader
    {
        private const long ChunkSize = 102400;

        public KmFileDownloader(ServerInfo serverInfo)
        {
            ServerInfo = serverInfo;
        }

        public ServerInfo ServerInfo { get; private set; }

        public event EventHandler<ProgressEventArgs> ProgressChanged;

        protected void OnProgressChanged(float progress)
        {
            if (ProgressChanged != null)
            {
                ProgressChanged(this, new ProgressEventArgs("下载升级包", progress, UpgradeOperType.DownloadPack));
            }
        }

        /// <summary>
        /// 下载到downloadDir，返回的UpgradeEntry中DictPackPath的键是各压缩包的本地路径
        /// </summary>
        public UpgradeEntry Download(string downloadDir)
        {
            var entry = new UpgradeEntry { ServerInfo = ServerInfo, DownloadRootDirPath = downloadDir, ExtractRootDirPath = downloadDir };
            if (!Directory.Exists(downloadDir))
            {
                Directory.CreateDirectory(downloadDir);
            }
            OnProgressChanged(0);
            foreach (string serverFile in ServerInfo.Files)
            {
                var file = new KMFile { FielPath = serverFile, FileName = Path.GetFileName(serverFile) };
                string localPath = Path.Combine(downloadDir, file.FileName);
                if (!entry.DictPackPath.ContainsKey(localPath))
                {
                    entry.DictPackPath.Add(localPath, "");
                }
                using (var stream = new FileStream(localPath, FileMode.Create, FileAccess.Write))
                {
                    long currentPos = 0;
                    do
                    {
                        file.CurrentIndex = currentPos;
                        file.FileData = null;
                        file.OffSet = ChunkSize;
                        file = ChannelService.UpgradeWcf.DownLoadFile(file);
                        if (file == null || file.FileData == null)
                        {
                            throw new FileNotFoundException(string.Format("服务端未提供升级包:{0}", serverFile));
                        }
                        stream.Write(file.FileData, 0, file.FileData.Length);
                        currentPos += file.FileData.Length;
                        OnProgressChanged(file.FileSize == 0 ? 1 : (float)currentPos / file.FileSize);
                    } while (currentPos < file.FileSize && file.FileData.Length > 0);
                }
            }
            return entry;
        }
    }
}

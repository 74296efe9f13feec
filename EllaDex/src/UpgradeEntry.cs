using System.Collections.Generic;
using ElleRio.Upgrade.BaseInfo;

namespace EllaDex
{
    /// <summary>
    /// 一次升级的内容：服务端版本信息、下载与解压根目录、各升级包路径(键:下载的压缩包，值:解压目录)
    /// </summary>
    public class UpgradeEntry
    {
        public UpgradeEntry()
        {
            this.DictPackPath = new Dictionary<string, string>();
        }
        public ServerInfo ServerInfo { get; set; }
        public string DownloadRootDirPath { get; set; }
        public string ExtractRootDirPath { get; set; }
        public Dictionary<string, string> DictPackPath { get; set; }
    }
}

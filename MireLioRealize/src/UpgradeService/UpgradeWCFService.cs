/*
 * Answers upgrade requests from store clients: it compares the client's version with the server's,
 * lists upgrade files, serves file downloads and reports product versions and the server clock.
 * Version and file lookup go through FileProvider, and product versions through UpgradeServ.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel.Activation;
using ElleRio.Upgrade.BaseInfo;
using MireLio.BLL.Upgrade;
using System.IO;
using ElleRio.Upgrade.Enums;
using MireLio.Realize.Providers;
using MireLio.Contract.Upgrade.IUpgradeService;

namespace MireLio.Realize.UpgradeService
{
    /// <summary>
    /// 门店配置及预系统升级提供的服务
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class UpgradeWCFService : IUpgradeWCFService
    {
        /// <summary>
        /// 检查文件更新
        /// </summary>
        /// <param name="client">客户端信息</param>
        /// <returns></returns>
        public ServerInfo CheckVersion(ClientInfo client)
        {
            ServerInfo serInfo = new ServerInfo();

            try
            {
                // The latest-version flag is always false here.
                VersionInfo version = FileProvider.GetVersion(client.ClientType, false, "0");
                // Any difference in the version strings triggers an upgrade listing, including a
                // client whose version is newer than the server's.
                if (version.Version != client.ClientVersion)
                {
                    serInfo = FileProvider.GetUpgradeFileNames(version);
                }
                else
                {
                    serInfo.UpgradeType = UpgradeType.NOP;
                    // An up-to-date client is told a fixed version string, not the version it
                    // sent.
                    serInfo.ServerVersion = "V9.2012.01.01.01";
                    serInfo.UpgradeFoder = string.Empty;
                    serInfo.Files = new List<string>();
                }
            }
            catch
            {
                // Only the type is set, so the other fields keep their defaults.
                serInfo.UpgradeType = UpgradeType.Error;
            }
            return serInfo;
        }
        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public KMFile DownLoadFile(KMFile file)
        {
            if (file == null) return null;
            // A null request or a path missing on disk returns null instead of throwing.
            if (!File.Exists(file.FielPath)) return null;
            else return FileProvider.GetFile(file);
        }

        public string GetProductVersion(string productId)
        {
            string version = "";
            try
            {
                // Exceptions from UpgradeServ reach the caller.
                version = UpgradeServ.GetProductVersion(productId);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return version;
        }

        public DateTime GetIISServerCurrentTime()
        {
            // Server local time, not UTC.
            return DateTime.Now;
        }
    }
}

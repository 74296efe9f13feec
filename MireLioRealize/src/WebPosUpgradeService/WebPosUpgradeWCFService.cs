/*
 * Serves store POS upgrade requests. CheckVersion finds the server's latest package and, when the
 * client sends a hash for each file, builds a smaller zip containing only the files that differ.
 * DelFile removes such packages afterwards. CheckUpgradeVersion, the downloads and the version and
 * time queries are thinner wrappers over FileProvider and UpgradeServ. Errors during version
 * checks are logged and answered as "no upgrade".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Activation;
using MireLio.Contract.Upgrade.IWebPosUpgradeService;
using ElleRio.Upgrade.BaseInfo;
using MireLio.BLL.Upgrade;
using Quanerel.Core;
using System.IO;
using System.Security.Cryptography;
using MireLio.Realize.Providers;
using ElleRio.Upgrade.Enums;
using MireLio.Common;
using System.Text.RegularExpressions;

namespace MireLio.Realize.WebPosUpgradeService
{
    /// <summary>
    /// 门店POS预系统升级提供的服务
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class WebPosUpgradeWCFService : IWebPosUpgradeWCFService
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
                //1.1、取得需要升级的文件
                VersionInfo version = FileProvider.GetVersion(client.ClientType, client.ForceCheckLatestVersion, "0");
                // An upgrade is offered only when the versions differ, the server version is not
                // empty and a zip whose name ends in that version exists in the version folder.
                if (version.Version != client.ClientVersion
                    && !string.IsNullOrEmpty(version.Version)
                    && Directory.GetFiles(version.FilePath, string.Format("*{0}.zip", version.Version)).Length != 0)
                {
                    // 此处要强制转换版本号
                    if (Regex.IsMatch(client.ClientVersion, @"V[0-9]{2}\.[1-9][0-9]{3}\.[0-9]{2}\.[0-9]{2}\.[0-9]{2}$"))
                        version.Version = "V10.2019.04.30.01";

                    // When the client version ends with V, two digits, a four-digit part not
                    // starting with 0 and three two-digit parts, the server version above is
                    // replaced by the fixed string before file names are resolved; a client
                    // version with a single digit after V does not match.
                    serInfo = FileProvider.GetUpgradeFileNames(version);
                    //1.2、获取需要升级的文件之后，对升级包进行文件对比，生成新的升级包
                    if (null != client.HashTable && client.HashTable.Count > 0 && serInfo.Files.Any())
                    {

                        // Takes the greatest name in string order among files starting with
                        // KMShopOnLine_Setup; if there is none, the FileInfo constructor throws
                        // and the catch returns a "no upgrade" reply.
                        string file = serInfo.Files.Where(a => Path.GetFileName(a).StartsWith("KMShopOnLine_Setup")).OrderByDescending(
                            t => t).FirstOrDefault();
                        //获取更新包，进行文件对比
                        FileInfo zipFile = new FileInfo(file);
                        ZipService zService = new ZipService();
                        // The package is extracted into a folder named like the zip without ".zip"
                        // and is reused by later calls once that folder exists.
                        string zipUncompressDir = zipFile.FullName.Replace(".zip", "");
                        if (!Directory.Exists(zipUncompressDir))
                        {
                            zService.ExtractPackFile(zipFile.FullName, zipUncompressDir);
                        }
                        //获取文件的文件名和哈希值
                        Dictionary<string, string> vHashTable = new Dictionary<string, string>();
                        string[] vFiles = Directory.GetFiles(zipUncompressDir, "*", SearchOption.AllDirectories);
                        foreach (string f in vFiles)
                        {
                            // Keys are paths relative to the extraction folder, starting with a
                            // directory separator, so the client's hash table must use the same
                            // form.
                            string fileName = f.Replace(zipUncompressDir, "");
                            string fileHash = GetFileHash(f);
                            vHashTable.Add(fileName, fileHash);
                        }

                        //验证文件的Hash值，如果不一致，添加到对比列表
                        List<string> diffFiles = new List<string>();
                        foreach (KeyValuePair<string, string> item in vHashTable)
                        {
                            // A file is listed when the client lacks it or reports a different
                            // hash; files that only the client has are ignored.
                            if (!client.HashTable.ContainsKey(item.Key))
                            {
                                diffFiles.Add(item.Key);
                            }
                            else
                            {
                                if (item.Value != client.HashTable[item.Key])
                                {
                                    diffFiles.Add(item.Key);
                                }
                            }
                        }
                        //把不一致的文件生成新的升级包
                        //此处把随机数作为升级包名称
                        string newPackageName = Guid.NewGuid().ToString();
                        // The GUID name gives each request its own folder and zip; DelFile accepts
                        // only zips with such names.
                        string newPackageFileDir = Path.Combine(version.FilePath, newPackageName);

                        foreach (string diffFile in diffFiles)
                        {
                            // Plain concatenation is used because diffFile starts with a
                            // separator, and Path.Combine would then return diffFile alone.
                            string newfile = string.Format("{0}{1}", newPackageFileDir, diffFile);
                            string directory = Path.GetDirectoryName(newfile);
                            if (!Directory.Exists(directory))
                            {
                                Directory.CreateDirectory(directory);
                            }
                            string oldfile = string.Format("{0}{1}", zipUncompressDir, diffFile);
                            // Copy does not overwrite; the GUID folder is new, so no target exists
                            // yet.
                            File.Copy(oldfile, newfile);
                        }
                        string newPackagePath = Path.Combine(version.FilePath, newPackageName + ".zip");
                        zService.ZipFile(newPackageFileDir, newPackagePath);
                        //删除临时文件
                        Directory.Delete(newPackageFileDir, true);
                        //更新到serInfo
                        serInfo.Files.Clear();
                        // The reply names only the delta package; other fields from
                        // GetUpgradeFileNames stay as they were.
                        serInfo.Files.Add(newPackagePath);
                    }
                }
                else
                {
                    serInfo.UpgradeType = UpgradeType.NOP;
                    serInfo.ServerVersion = "";
                    serInfo.UpgradeFoder = "";
                    serInfo.Files = new List<string>();
                }
            }
            catch (Exception ex)
            {
                // Unlike UpgradeWCFService, a failure is answered as NOP rather than Error, so the
                // client sees no upgrade.
                LogProvider.WriterLog(GetType(), "CheckVersion", string.Format("ClientInfo.ClientVersion:{0},ClientInfo.ForceCheckLatestVersion:{1}", client.ClientVersion, client.ForceCheckLatestVersion), "门店POS获取服务端最新版本号出现异常", ex.Message);
                serInfo.UpgradeType = UpgradeType.NOP;
                serInfo.ServerVersion = "";
                serInfo.UpgradeFoder = "";
                serInfo.Files = new List<string>();
            }

            return serInfo;
        }

        /// <summary>
        /// 获取文件的哈希值
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        private static string GetFileHash(string filePath)
        {
            // With no name, HashAlgorithm.Create returns the platform's default algorithm; the
            // result is formatted as dash-separated hex pairs, such as "0A-1B-…".
            using (HashAlgorithm hash = HashAlgorithm.Create())
            {
                // FileShare.ReadWrite lets the file be hashed while other processes have it open.
                using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    byte[] result = hash.ComputeHash(fs);
                    return BitConverter.ToString(result);
                }
            }
        }


        /// <summary>
        /// 检查文件更新
        /// </summary>
        /// <param name="client">客户端信息</param>
        /// <returns></returns>
        public ServerInfo CheckUpgradeVersion(ClientInfo client)
        {
            ServerInfo serInfo = new ServerInfo();

            try
            {
                // Same checks as CheckVersion with "1" as the last argument, without the version
                // rewrite or the delta package.
                VersionInfo version = FileProvider.GetVersion(client.ClientType, client.ForceCheckLatestVersion, "1");
                if (version.Version != client.ClientVersion
                    && !string.IsNullOrEmpty(version.Version)
                    && Directory.GetFiles(version.FilePath, string.Format("*{0}.zip", version.Version)).Length != 0)
                {
                    serInfo = FileProvider.GetUpgradeFileNames(version);
                }
                else
                {
                    serInfo.UpgradeType = UpgradeType.NOP;
                    serInfo.ServerVersion = "";
                    serInfo.UpgradeFoder = "";
                    serInfo.Files = new List<string>();
                }
            }
            catch (Exception ex)
            {
                // As in CheckVersion, the error is logged and answered as NOP.
                LogProvider.WriterLog(GetType(), "CheckUpgradeVersion", string.Format("ClientInfo.CheckUpgradeVersion:{0},ClientInfo.ForceCheckLatestVersion:{1}", client.ClientVersion, client.ForceCheckLatestVersion), "门店POS获取服务端最新版本号出现异常", ex.Message);
                serInfo.UpgradeType = UpgradeType.NOP;
                serInfo.ServerVersion = "";
                serInfo.UpgradeFoder = "";
                serInfo.Files = new List<string>();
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
            // A null request or a missing file returns null.
            if (!File.Exists(file.FielPath)) return null;
            else return FileProvider.GetFile(file);
        }
        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="filePath"></param>
        public void DelFile(string filePath)
        {
            Guid packageId;
            // Only existing files with a case-insensitive .zip extension and a name that is a GUID
            // in "D" form, hyphenated 8-4-4-4-12 hex digits, are deleted; any other path is
            // silently ignored.
            if (File.Exists(filePath)
                && string.Equals(Path.GetExtension(filePath), ".zip", StringComparison.OrdinalIgnoreCase)
                && Guid.TryParseExact(Path.GetFileNameWithoutExtension(filePath), "D", out packageId))
            {
                File.Delete(filePath);
            }
        }
        /// <summary>
        /// 根据指定的产品Id获取产品的版本号
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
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
        /// <summary>
        /// 获取当前的Iis服务器的时间
        /// </summary>
        /// <returns></returns>
        public DateTime GetIISServerCurrentTime()
        {
            // Server local time, not UTC.
            return DateTime.Now;
        }


        public KMFile DownLoadPictureFile(KMFile file, bool isBigPicture, ref string errmsg)
        {           
            // Unlike DownLoadFile, no null or existence check is made here; FileProvider reports
            // problems through errmsg.
            return FileProvider.GetFilePicture(file, isBigPicture, ref errmsg);
        }
    }
}

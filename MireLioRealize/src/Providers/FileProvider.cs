/*
 * Finds and serves upgrade packages and product pictures on disk. GetVersion reads a configured
 * package folder, ranks its setup zips and returns the folder with the top version as a
 * VersionInfo, the same shape GetUpgradeFileNames takes to pick the one zip a client should
 * download. GetFile and GetFilePicture then hand files out in chunks: the caller sets a start
 * offset and length on a KMFile and gets the same object back with the bytes and total size filled
 * in. Both readers limit paths with IsUnderFolder, and both package methods rank zips with
 * GetPackVersion.
 */
using System.IO;
using MireLio.Common;
using ElleRio.Upgrade.BaseInfo;
using ElleRio.Upgrade.Enums;
using System.Configuration;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System;

namespace MireLio.Realize.Providers
{
    public class FileProvider
    {
        public const string ConfigFolder = "Configs";
        /// <summary>
        /// POS升级物理路径（WCF的web.config里配置）
        /// </summary>
        private const string PosUpgradePackDirNodeName = "posUpgradePackDir";
        /// <summary>
        /// 升级工具升级包物理路径（WCF的web.config里配置）
        /// </summary>
        private const string PosUpTheUpgradePackDirNodeName = "posUpThegradePackDir";

        /// <summary>
        /// 获取升级文件信息
        /// </summary>
        /// <param name="serverVersionInfo">服务器上的最新的升级工具版本信息</param>
        /// <returns></returns>
        public static ServerInfo GetUpgradeFileNames(VersionInfo serverVersionInfo)
        {
            // Built before the try, so a null serverVersionInfo throws to the caller instead of
            // producing an Error result.
            ServerInfo si = new ServerInfo { ServerVersion = serverVersionInfo.Version };
            List<string> list = null;
            try
            {
                si.UpgradeFoder = serverVersionInfo.FilePath;
                // Both folder and version must be non-empty; otherwise the result is ServerHave
                // with no files, though the folder is still echoed back.
                if (!string.IsNullOrEmpty(si.UpgradeFoder)
                    && !string.IsNullOrEmpty(serverVersionInfo.Version)
                   )
                {
                    // POS setup packages are preferred, and upgrade-tool packages are only used
                    // when no POS package exists. Packages are ordered by their parsed version
                    // number, so "V2.10" ranks above "V2.9".
                    list = new List<string>(Directory.GetFiles(si.UpgradeFoder, "KMShopOnLine_Setup_V*.zip", SearchOption.TopDirectoryOnly));
                    if (!list.Any())
                    {
                        list = new List<string>(Directory.GetFiles(si.UpgradeFoder, "EllaDex_Setup_V*.zip", SearchOption.TopDirectoryOnly));
                    }
                    if (list.Count > 0)
                    {
                        // The highest parsed version wins, and the full path compared descending
                        // breaks ties, which decides the pick when names fail to parse and all
                        // rank as 0.0. E.g. ..._Setup_V2.9.zip and ..._Setup_V2.10.zip parse as
                        // 2.9 and 2.10, so 2.10 wins and Files then holds that single path.
                        string upgradeZip = list.OrderByDescending(c => GetPackVersion(c)).ThenByDescending(c => c.ToString()).First();
                        list.Clear();
                        list.Add(upgradeZip);

                        si.Files = list;
                        si.UpgradeType = (UpgradeType)99;//99表示POS并且有文件
                    }
                    else
                    {
                        si.UpgradeType = UpgradeType.ServerHave;//变量UpgradeStatus赋值为0：作用是服务器没有该版本的升级文件，升级完成,不用往下执行
                        si.Files = new List<string>();
                    }
                }
                else
                {
                    si.UpgradeType = UpgradeType.ServerHave;//变量UpgradeStatus赋值为0：服务器没有该版本的升级文件，升级完成,不用往下执行
                    si.Files = new List<string>();
                }
            }
            catch
            {
                // Any exception, such as Directory.GetFiles on a missing folder, discards partial
                // results and reports a zero version, an empty folder and no files.
                si.UpgradeType = UpgradeType.Error;//变量UpgradeStatus赋值为-3：出错
                si.ServerVersion = "0.0.0.0";
                si.UpgradeFoder = string.Empty;
                si.Files = new List<string>();
            }
            return si;
        }

        /// <summary>
        /// 获取对应文件,返回 KMFile 型实体数据
        /// </summary>
        /// <param name="file">
        /// KMFile 型实体数据
        /// </param>
        /// <returns></returns>
        public static KMFile GetFile(KMFile file)
        {
            try
            {
                // The path must resolve inside one of the two configured package folders. A
                // missing appSettings key makes its check false, and a path outside both returns
                // null before the file is opened.
                if (!IsUnderFolder(file.FielPath, ConfigurationManager.AppSettings[PosUpgradePackDirNodeName])
                    && !IsUnderFolder(file.FielPath, ConfigurationManager.AppSettings[PosUpTheUpgradePackDirNodeName]))
                {
                    return null;
                }
                using (FileStream fileRe = new FileStream(file.FielPath,
                    FileMode.Open, FileAccess.Read))
                {
                    // CurrentIndex is this chunk's start and OffSet its requested length, clamped
                    // to the bytes left. E.g. a 1000-byte file with CurrentIndex 900 and OffSet
                    // 256 gives new_pos 1156, so OffSet becomes 100 and 100 bytes are read.
                    // FileSize always carries the whole length so the caller knows when to stop.
                    // Seeking from Current equals seeking from the start on a freshly opened
                    // stream.
                    file.FileSize = fileRe.Length;
                    //文件偏移量(读取u文件流的起始点)
                    fileRe.Seek(file.CurrentIndex, SeekOrigin.Current);
                    //文件偏移量+文件片大小
                    long new_pos = file.CurrentIndex + file.OffSet;
                    //验证偏移量
                    if (new_pos > fileRe.Length)
                        file.OffSet = fileRe.Length - file.CurrentIndex;
                    //文件片总计起始点
                    new_pos = file.CurrentIndex + file.OffSet;
                    //开始读取数据:偏移量

                    byte[] buffer = new byte[file.OffSet];
                    fileRe.Read(buffer, 0, buffer.Length);
                    fileRe.Flush();
                    
                    // The caller's own KMFile is returned with FileData set. A CurrentIndex past
                    // the end makes OffSet negative, so the buffer allocation throws and the
                    // caller gets null.
                    file.FileData = buffer;
                }
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                return null;
            }
            return file;
        }

        /// <summary>
        /// 获取图片对应文件,返回 KMFile 型实体数据
        /// </summary>
        /// <param name="file">
        /// KMFile 型实体数据
        /// </param>
        public static KMFile GetFilePicture(KMFile file, bool isBigPicture, ref string errmsg)
        {
            try
            {
                // Everything up to and including the first \Upload\ (8 characters) is dropped, so
                // D:\site\Upload\item\a.jpg becomes item\a.jpg. The forward-slash form is tried
                // next, so either stored style maps onto this site's Upload folder.
                if (file.FielPath.IndexOf(@"\Upload\") >= 0)
                    file.FielPath = file.FielPath.Substring(file.FielPath.IndexOf(@"\Upload\") + 8);
                if (file.FielPath.IndexOf(@"/Upload/") >= 0)
                    file.FielPath = file.FielPath.Substring(file.FielPath.IndexOf(@"/Upload/") + 8);

                // Pictures come from Upload under the web application's root. If the remaining
                // path is rooted, Path.Combine returns it unchanged, so the folder check below is
                // what keeps the read inside Upload.
                string path = Path.Combine(HttpRuntime.AppDomainAppPath, "Upload");
                file.FielPath = Path.Combine(path, file.FielPath);
                if (!IsUnderFolder(file.FielPath, path) || !File.Exists(file.FielPath))
                {
                    errmsg = string.Format("商品：{0}图片不存在",file.FileName);
                    return null;
                }
                using (FileStream fileRe = new FileStream(file.FielPath,
                    FileMode.Open, FileAccess.Read))
                {
                    // Chunking matches GetFile: OffSet is clamped to the bytes after CurrentIndex
                    // and FileSize holds the full length.
                    file.FileSize = fileRe.Length;
                    //文件偏移量(读取u文件流的起始点)
                    fileRe.Seek(file.CurrentIndex, SeekOrigin.Current);
                    //文件偏移量+文件片大小
                    long new_pos = file.CurrentIndex + file.OffSet;
                    //验证偏移量
                    if (new_pos > fileRe.Length)
                        file.OffSet = fileRe.Length - file.CurrentIndex;
                    //文件片总计起始点
                    new_pos = file.CurrentIndex + file.OffSet;
                    //开始读取数据:偏移量

                    byte[] buffer = new byte[file.OffSet];
                    fileRe.Read(buffer, 0, buffer.Length);
                    fileRe.Flush();

                    file.FileData = buffer;
                }
            }
            catch (Exception ex)
            {
                // Unlike GetFile, this method passes the failure reason back to the caller through
                // errmsg.
                errmsg = ex.Message;
                return null;
            }
            return file;
        }

        /// <summary>
        /// Turns a package name into a sortable Version from the text after _Setup_V (the 8
        /// characters of that marker are skipped), cut at any [. E.g. Pack_Setup_V3.2.1[HF].zip
        /// gives 3.2.1. A name without _Setup_V, or text that Version.TryParse rejects, ranks as
        /// 0.0, below every parsed version.
        /// </summary>
        private static Version GetPackVersion(string fileName)
        {
            string name = Path.GetFileNameWithoutExtension(fileName ?? string.Empty);
            int start = name.IndexOf("_Setup_V");
            if (start < 0)
                return new Version(0, 0);
            string v = name.Substring(start + 8);
            int cut = v.IndexOf("[");
            if (cut >= 0)
                v = v.Substring(0, cut);
            Version result;
            return Version.TryParse(v, out result) ? result : new Version(0, 0);
        }

        /// <summary>
        /// True only when the full form of path starts with the full form of folder plus exactly
        /// one separator, compared case-insensitively. The added separator keeps C:\Pack from
        /// matching C:\PackOld\a.zip, and the trim makes a trailing slash in config harmless. Null
        /// or empty inputs return false, and relative paths resolve against the current directory.
        /// </summary>
        private static bool IsUnderFolder(string path, string folder)
        {
            if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(folder))
                return false;
            string baseDir = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// 获取配置文件中，指定的客户端的物理路径、版本号
        /// </summary>
        /// <param name="clientType">客户端类型，"BravoVo"为线下Pos，其余为升级工具</param>
        /// <returns>返回客户端的升级工具的物理路径、版本号的包装对象</returns>
        /// <remarks>类型参数用以判断取那一端的版本信息（线下Pos，线上升级工具）</remarks>
        public static VersionInfo GetVersion(string clientType, bool forceLoadLatestVersion=false,string type="0")
        {
            string upgradeFoderPath = string.Empty;
            string version = string.Empty;

            // A type of "1" selects the upgrade-tool folder key; any other value selects the POS
            // key.
            string appSettingNode = PosUpgradePackDirNodeName;
            if (type.Equals("1"))
            {
                appSettingNode = PosUpTheUpgradePackDirNodeName;
            }
            if (ConfigurationManager.AppSettings.AllKeys.Contains(appSettingNode))
            {
                upgradeFoderPath = ConfigurationManager.AppSettings[appSettingNode];

                // A configured folder that does not exist makes GetFiles throw out of this method.
                DirectoryInfo di = new DirectoryInfo(upgradeFoderPath);
                //Pos升级包文件名是KMShopOnLine_Setup_V
                FileInfo[] positiveVersionFiles;
                //POS升级工具文件名是EllaDex_Setup_V
                if (clientType == "BravoVo")
                {
                    // The POS client literal selects POS setup zips and every other clientType
                    // selects upgrade-tool zips, independently of the folder chosen by type.
                    positiveVersionFiles = di.GetFiles("KMShopOnLine_Setup_V*.zip", SearchOption.TopDirectoryOnly);
                }
                else
                {
                    positiveVersionFiles = di.GetFiles("EllaDex_Setup_V*.zip", SearchOption.TopDirectoryOnly);
                }
                if (positiveVersionFiles.Length > 0)
                {
                    positiveVersionFiles = positiveVersionFiles.OrderByDescending(c => GetPackVersion(c.Name)).ThenByDescending(c => c.Name).ToArray();

                    //直接取新版本号，backupVersion是新版本名称
                    string backupVersion = positiveVersionFiles[0].Name.Split('_')[2];
                    // The version is the third underscore-separated part less .zip, and it keeps
                    // the leading V: Pack_Setup_V3.2.1[HF].zip splits to V3.2.1[HF].zip, becomes
                    // V3.2.1[HF], and the [ cut below leaves V3.2.1.
                    version = backupVersion.Substring(0, backupVersion.Length - 4);
                    if (version.IndexOf("[") > 0)
                    {
                        version = version.Substring(0, version.IndexOf("[")); //这里会出现这样的版本：2.14.21[PH1]
                    }
                }
                else
                {
                    // A VersionInfo with this empty version makes GetUpgradeFileNames report
                    // ServerHave with no files.
                    version = "";
                    LogProvider.WriterLog(typeof(FileProvider), "GetVersion", "", upgradeFoderPath + "文件夹找不到Pos升级包", "");
                }
            }
            else
            {
                if (type.Equals("1"))
                {
                    LogProvider.WriterLog(typeof(FileProvider), "GetVersion", string.Format("clientType={0}", clientType)
                    , string.Format("WCF配置文件web.config的appSettings子节点中未找到{0}配置点，用于标记升级工具升级包所在的文件路径，请手动添加，格式如下:<add key=\"{0}\" value=\"C:/Program Files/Quanerel/科脉Web专卖/Pos/UpgradePack\"/>", appSettingNode)
                    , "");
                }
                else
                {
                    LogProvider.WriterLog(typeof(FileProvider), "GetVersion", string.Format("clientType={0}", clientType)
                    , string.Format("WCF配置文件web.config的appSettings子节点中未找到{0}配置点，用于标记离线POS升级包所在的文件路径，请手动添加，格式如下:<add key=\"{0}\" value=\"C:/Program Files/Quanerel/科脉Web专卖/Pos/UpThegradePack\"/>", appSettingNode)
                    , "");
                }
            }
            // The path is returned even when no package is found. An empty path therefore marks a
            // missing key, while a set path with an empty version marks an empty folder.
            VersionInfo vi = new VersionInfo
            {
                FilePath = upgradeFoderPath,
                Version = version
            };
            return vi;
        }
    }
}

using System.Collections.Generic;
using System.Configuration;
using System.IO;

namespace EllaDex
{
    /// <summary>
    /// 升级工具的全局信息：离线POS程序的路径、不替换的文件清单、POS本地数据库连接
    /// </summary>
    public static class GlobalAsset
    {
        /// <summary>
        /// 离线POS可执行文件路径（启动参数，或按相对路径找到）
        /// </summary>
        public static string PosAppExePath { get; set; }

        /// <summary>
        /// 离线POS程序根目录：可执行文件所在的文件夹
        /// </summary>
        public static string PosAppRootPath
        {
            get { return Path.GetDirectoryName(PosAppExePath); }
        }

        /// <summary>
        /// 升级时不备份、不替换的文件或目录（正则，忽略大小写）
        /// </summary>
        public static List<string> ReplaceFileWhiteList
        {
            get
            {
                return _replaceFileWhiteList ?? (_replaceFileWhiteList = new List<string>()
                {
                    "BravoVo_Data",
                    "BravoVo_Data_Sales",
                    "tallenia_trans",
                    "plugins",
                    "Log.*\\.txt",
                    ".*\\.config",
                    "Balance.ini",
                    ".*\\.txt"
                });
            }
        }
        private static List<string> _replaceFileWhiteList = null;

        /// <summary>
        /// 从离线POS的配置文件取本地SQLite库（SysSetting所在的Base库）的连接字符串
        /// </summary>
        /// <param name="posExeDir">离线POS程序所在目录</param>
        /// <param name="configFileName">离线POS的配置文件名，如BravoVo.exe.config</param>
        public static string GetPosSqlLiteConnStr(string posExeDir, string configFileName)
        {
            var map = new ExeConfigurationFileMap { ExeConfigFilename = Path.Combine(posExeDir, configFileName) };
            Configuration cfg = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
            string dataSource = Path.Combine(posExeDir, cfg.AppSettings.Settings["SQLiteDatabase"].Value);
            return string.Format(@"Data Source={0};Version=3;Journal Mode=Off;Synchronous=OFF;", dataSource);
        }
    }
}

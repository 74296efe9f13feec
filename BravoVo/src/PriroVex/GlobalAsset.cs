/*
 * Application-wide constants and static state: configuration key names, sync timing limits, server
 * record flag letters, IP addresses filled in at run time, and shared drawing resources for
 * buttons. RetrieveAppRootPath works out the application root and caches it.
 */
using System;
using System.Linq;
using System.Drawing;
using System.IO;
using PriroVex;
using System.Windows.Forms;

namespace PriroVex
{
    public class GlobalAsset
    {
        public const string DateStringFormat = "yyyy-MM-dd HH:mm:ss.fff";
        /// <summary>
        /// A fixed baseline time, formatted with the same pattern as DateStringFormat.
        /// </summary>
        public readonly static string DefaultTransDateString = new DateTime(2002, 1, 1, 0, 0, 0, 0).ToString(("yyyy-MM-dd HH:mm:ss.fff"));

        public const string ServerRecAddFlag = "A";
        public const string ServerRecUpdateFlag = "U";
        public const string ServerRecDeleteFlag = "D";
        public const string AppLogDirName = "Log";
        public const string AppPosDbUrlKey_Base = "SQLiteDatabase";
        public const string AppPosDbUrlKey_Sales = "SQLiteDataSales";

        public const string AppBatchSizeKey = "BATCH_SIZE";
        public const string AppSyncIntervalKey = "SYNC_INTERVAL";
        public const string AppRetailSyncExpireTimespanInDays = "RETAIL_EXPIRE_DAYS";
        public const int MinimumSyncIntervalInMin = 1;
        public const string AppThreadSleepTimespanKey = "THREAD_SLEEP_TIMESPAN";
        public const int MinimumThreadSleepTimespanInMs = 10;
        public const int MaxThreadSleepTimespanInMs = 10;
        public const int PingTimeOutInMilliSeconds = 5000;
        static string _appRootPath;

        public static string ConfigFileName = "CONFIG_FILE_NAME";
        /// <summary>
        /// WCF连接的服务器IP地址
        /// </summary>
        public static string WcfHostIp = null;
        /// <summary>
        /// 本机IP地址
        /// </summary>
        public static string HostIp= null;

        /// <summary>
        /// Computed once and cached. If the executable path contains both bin and Debug, the root
        /// is two levels above the startup folder, and the combined path keeps its ../../ segment.
        /// If the startup folder ends in BravoVo, that folder is the root. Otherwise the failure is
        /// logged and an ApplicationException is thrown, and the next call tries again.
        /// </summary>
        public static string RetrieveAppRootPath()
        {
            if (string.IsNullOrEmpty(_appRootPath))
            {
                if (Application.ExecutablePath.Contains("bin") && Application.ExecutablePath.Contains("Debug"))//开发环境需要多退一层目录
                {
                    _appRootPath = Path.Combine(Application.StartupPath, "../../");
                }
                else if (Application.StartupPath.EndsWith(@"BravoVo"))
                {
                    _appRootPath = Application.StartupPath;
                }
                else
                {
                    BravoVo.Share.Log("BaseControl.ApplyTheme获取应用程序根路径出现异常", true);
                    throw new ApplicationException("获取应用程序根路径出现异常");
                }
            }
            return _appRootPath;
        }


        public static bool IsRunningSync
        {
            get;
            set;
        } = false;

        public static bool ManualSync = false;
        public const double MinRetryTimespanInMintues = 1;

        /// <summary>
        /// The font, brushes and pen are single shared GDI objects; disposing one would break every
        /// later use of it.
        /// </summary>
        public static Font DefaultFont = new Font("宋体", 9);


        public static SolidBrush FuncButtonDefaultBgBrush = new SolidBrush(Color.FromArgb(235, 249, 252));
        public static SolidBrush FuncButtonHighLightBgBrush = new SolidBrush(Color.FromArgb(188, 233, 255));

        public static Color HighLightColor
        {
            get { return Color.FromArgb(246, 206, 82); }
        }

        public static SolidBrush DefaultFontBrush = new SolidBrush(Color.Black);
        public static Pen FuncButtonBorderPen = new Pen(Color.FromArgb(150, 179, 204));


    }
}

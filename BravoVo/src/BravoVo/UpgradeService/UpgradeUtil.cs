/*
 * Decides whether the POS client or its separate upgrade program needs a newer version, starts
 * that upgrade program, and applies database upgrade steps. NeedUpgrade first waits out a
 * one-minute window after a recorded upgrade failure, then compares the server version with the
 * client version. NeedUpTheUPgrader makes the same comparison for the upgrade program and hands
 * both versions back through its ref parameters. LaunchUpgradeApp looks for EllaDex.exe from the
 * running assembly's folder upward, and UpgradeSql runs every newer upgrade step class from the
 * BelleLin assembly before storing the highest version applied.
 */
using CybeLix;
using MiraRen;
using BravoVo.App_Code;
using BelleLin;
using Quanerel.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Windows.Forms;
using PriroVex.Util;
using KMUpgradetType = ElleRio.Upgrade.Enums.UpgradeType;

namespace BravoVo.UpgradeService
{
    /// <summary>
    /// Holds no state; every member is static and reads or writes only settings, files and the
    /// database.
    /// </summary>
    class UpgradeUtil
    {
        /// <summary>
        /// 判断是否需要升级
        /// </summary>
        /// <returns>true:需要升级</returns> 
        public static bool NeedUpgrade()
        {
            try
            {
                // The stored time of the last failed upgrade decides whether a new check is
                // allowed yet.
                var item = BufferList.GetSysSettingById("lastUpgradeFailure");
                string failureDateStr = item.Value;

                Share.Log("检查是否需要升级：failureDateStr=" + failureDateStr + ".", false);

                DateTime failureDate = DateTime.Now.AddYears(-1);
                // A null setting becomes an empty string, which fails to parse, so the check goes
                // on to the version comparison.
                bool parsed = DateTime.TryParse((failureDateStr ?? "").ToString(), out failureDate);
                Share.Log("检查是否需要升级：DateTime.TryParse=" + parsed + ".", false);
                if (parsed)
                {
                    Share.Log("检查是否需要升级：(DateTime.Now - failureDate).TotalMinutes=" + (DateTime.Now - failureDate).TotalMinutes + ".", false);
                    Share.Log("检查是否需要升级：GlobalAsset.MinRetryTimespanInMintues=" + 1d + ".", false);
                    Share.Log("检查是否需要升级：(DateTime.Now - failureDate).TotalMinutes < GlobalAsset.MinRetryTimespanInMintues=" + ((DateTime.Now - failureDate).TotalMinutes < 1d) + ".", false);
                    // For example, a failure recorded 30 seconds ago gives 0.5 minutes, below 1,
                    // so no upgrade is offered; after one full minute the version check runs.
                    if ((DateTime.Now - failureDate).TotalMinutes < 1d)
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is only logged, so a broken failure time never blocks the version
                // comparison below.
                PriroVex.LogRecorder.AddExceptionRec("UpgradeService", "NeedUpgrade", "", "验证时间段内是否需要升级出现异常", ex, "");
            }
            ClientPosInfo clientInfo = VersionRetriever.GetClientPosVersion();
            // The server lookup takes the client info, so the client version must be read first.
            ServerInfo serverInfo = VersionRetriever.GetServerVersion(clientInfo);
            // An upgrade needs a server version, an upgrade folder and the POS upgrade type;
            // missing any one means no upgrade.
            if (string.IsNullOrEmpty(serverInfo.ServerVersion)
                || string.IsNullOrEmpty(serverInfo.UpgradeFoder) || serverInfo.UpgradeType != (int)KMUpgradetType.POS)
            {
                return false;
            }
            if (serverInfo == null)
            {
                return false;
            }
            // Only a strictly newer server version triggers an upgrade; equal versions return
            // false.
            return VersionComparator.Compare(serverInfo.ServerVersion, clientInfo.ClientVersion) > 0;
        }

        /// <summary>
        /// 判断是否需要升级升级工具本身
        /// </summary>
        /// <returns>true:需要升级</returns>
        public static bool NeedUpTheUPgrader(ref ServerInfo posUpdaterServerVersion, ref ClientUpgradeInfo posUpdaterClientVersion)
        {
            try
            {
                // Both ref outputs are assigned before any check, so the caller receives them even
                // when false is returned.
                posUpdaterClientVersion = VersionRetriever.GetPosUpdateVersion();
                posUpdaterServerVersion = VersionRetriever.GetPosUpdateServerVersion(posUpdaterClientVersion);
                if (string.IsNullOrEmpty(posUpdaterServerVersion.ServerVersion)
                    || string.IsNullOrEmpty(posUpdaterServerVersion.UpgradeFoder) || posUpdaterServerVersion.UpgradeType != (int)KMUpgradetType.POS)
                {
                    return false;
                }
                if (posUpdaterServerVersion == null)
                {
                    return false;
                }
                // An empty client version (Upgrade folder without a readable EllaDex.exe) counts as older than any.
                return posUpdaterClientVersion.ClientVersion == "" || VersionComparator.Compare(posUpdaterServerVersion.ServerVersion, posUpdaterClientVersion.ClientVersion) > 0;
            }
            catch (Exception ex)
            {
                // Any failure while fetching or comparing versions is logged, and the method then
                // reports that no upgrade is needed.
                PriroVex.LogRecorder.AddExceptionRec("UpgradeService", "NeedUpTheUPgrader", "", "验证服务器端版本号确认(升级工具)是否需升级出现异常", ex, "");
            }
            return false;
        }

        /// <summary>
        /// 启动升级程序
        /// </summary>
        public static void LaunchUpgradeApp()
        {
            try
            {
                // The search starts in the folder holding the executing assembly and climbs toward
                // the drive root.
                string exePath = SearchUpgradeDirInPath(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
                if (string.IsNullOrEmpty(exePath))
                {
                    // An empty result means no EllaDex.exe exists anywhere up to the root;
                    // throwing sends this case to the alert below.
                    throw new FileNotFoundException("未找到升级程序 EllaDex.exe");
                }
                // Spaces in the POS executable path are replaced with ^ so the unquoted path
                // travels as a single argument.
                string posExePath = Application.ExecutablePath.Replace(' ', '^');
                Process.Start(exePath, posExePath);
            }
            catch (Exception ex)
            {
                PriroVex.LogRecorder.AddExceptionRec("UpgradeUtil", "LaunchUpgradeApp", "", "启动升级程序出现异常", ex, "");
                // The user sees a shortened form of the exception, while the full exception is
                // logged.
                Notify.Alert(string.Format("启动升级程序出现异常:{0}", ExceptionAnalyst.Simplify(ex)), "提 示");
            }
        }

       /// <summary>
        /// 找到存在升级程序的路径
        /// </summary>
        /// <param name="searchDir"></param>
        /// <returns></returns>
        static string SearchUpgradeDirInPath(string searchDir)
        {
            // The search covers every subfolder, and the first match by path, compared without case as Windows lists
            // them, wins (Upgrade before the UpThegradeDownload_UpergradeBackUp_* copy of the old upgrade program).
            string[] files = Directory.GetFiles(searchDir, "EllaDex.exe", SearchOption.AllDirectories);
            Array.Sort(files, StringComparer.OrdinalIgnoreCase);
            if (files.Length > 0)
            {
                return files[0];
            }
            else
            {
                // With no match in this tree, the parent folder is searched next, covering its
                // whole subtree again; the root has no parent, which ends the search with an empty
                // string.
                DirectoryInfo di = Directory.GetParent(searchDir);
                if (di != null)
                {
                    return SearchUpgradeDirInPath(di.FullName);
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// 升级数据库
        /// </summary>
        /// <param name="backgroundWorker"></param>
        public static void UpgradeSql(BackgroundWorker backgroundWorker)
        {   
            try
            {
                backgroundWorker.ReportProgress(0);
                SQLiteHelper.CreateConnectionString_Base();
                long dbNumber = Convert.ToInt64(_SysSetting.DBversionNumber.Replace(".", "").Replace("V", ""));
                long dbMaxNumber = dbNumber; //当前数据库最大大版本
                string dbMaxVersion = _SysSetting.DBversionNumber; //当前数据库最大大版本号 格式： V1.6.26.0 (注释：与dbMaxNumber对应的原数据)
                Assembly asslay = Assembly.Load("BelleLin");
                // A class named Upgrade_V1_6_27_0 yields 16270; only steps above the stored number
                // are kept, ordered by that number.
                List<Type> types = asslay.GetTypes().Where(t => t.IsSubclassOf(typeof(UpgradeHelperBase)) && Convert.ToInt64(t.Name.Replace("Upgrade_V", "").Replace("_", "")) > dbNumber).OrderBy(t => Convert.ToInt64(t.Name.Replace("Upgrade_V", "").Replace("_", ""))).ToList();
                for (int i = 0; i < types.Count; i++)
                {
                    UpgradeHelperBase helper = Activator.CreateInstance(types[i]) as UpgradeHelperBase;
                    // Each step runs UpgradeTrans before UpgradePos, in ascending version order.
                    helper.UpgradeTrans();
                    helper.UpgradePos("");

                    long iNum = Convert.ToInt64(types[i].Name.Replace("Upgrade_V", "").Replace("_", ""));
                    // Tracks the highest step applied. The stored version text comes from that
                    // step's FileVersionNumber; a name like Upgrade_V10_6_2_20190718 does not fit
                    // its 14-character layout and is stored as V10.6.2.20190718.
                    if (dbMaxNumber < iNum)
                    {
                        dbMaxNumber = iNum;
                         dbMaxVersion = types[i].Name.Length == 22 ? helper.FileVersionNumber : types[i].Name.Substring(8).Replace("_", ".");
                    }
                    // Progress is (i + 1) / Count × 100; with four steps the third reports 75, and
                    // the last always reports 100.
                    int prencentFinish = BaseUtil.VarToInt((i + 1) * 1.0 / types.Count * 100);
                    backgroundWorker.ReportProgress(prencentFinish);
                }

                
    
                // The sale steps are filtered against the original dbNumber, not dbMaxNumber, so
                // base and sale steps keep separate sequences; progress starts again from the
                // first sale step.
                List<Type> types_Sale = asslay.GetTypes().Where(t => t.IsSubclassOf(typeof(UpgradeHelperSale)) && Convert.ToInt64(t.Name.Replace("Upgrade_V", "").Replace("_", "")) > dbNumber).OrderBy(t => Convert.ToInt64(t.Name.Replace("Upgrade_V", "").Replace("_", ""))).ToList();
                for (int i = 0; i < types_Sale.Count; i++)
                {
                    UpgradeHelperSale helper = Activator.CreateInstance(types_Sale[i]) as UpgradeHelperSale;
                    helper.UpgradeTrans();
                    helper.UpgradePos("");

                    long iNum = Convert.ToInt64(types_Sale[i].Name.Replace("Upgrade_V", "").Replace("_", ""));
                    if (dbMaxNumber < iNum)
                    {
                        dbMaxNumber = iNum;
                         dbMaxVersion = types_Sale[i].Name.Length == 22 ? helper.FileVersionNumber : types_Sale[i].Name.Substring(8).Replace("_", ".");
                    }

                    int prencentFinish = BaseUtil.VarToInt((i + 1) * 1.0 / types_Sale.Count * 100);
                    backgroundWorker.ReportProgress(prencentFinish);
                }
                // The connection string is rebuilt before the final version write.
                SQLiteHelper.CreateConnectionString_Base();
                // If no step ran, the original version text is written back unchanged.
                UpgradeHelperBase.UpgradePosVersion(dbMaxVersion);
            }
            catch (Exception ex)
            {
                // If a step throws, the later steps and the version write are skipped, and the
                // error is only logged and shown, never rethrown to the caller.
                Share.Log(ex.Message, false);               
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Delegates entirely to UpgradeHelperBase.UpdateSqlite.
        /// </summary>
        public static void UpdateSqlite()
        {
            UpgradeHelperBase.UpdateSqlite();
        }
    }
}

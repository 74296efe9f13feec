/*
 * Collects the version numbers used for upgrade decisions: the running POS version, the version of
 * the upgrade tool found beside the application, and the server's reply for each. The two server
 * queries call UpgradeClient only when MenuSetting.MainMenuForm.isInternet is set. When that flag
 * is off, or the call throws, they hand back a ServerInfo that carries the client's own version
 * with UpgradeType 0. Exceptions from the server calls are logged and shown to the user as an
 * alert rather than rethrown.
 */
using System;
using System.IO;
using System.Diagnostics;
using CybeLix;
using PriroVex;
using Util = PriroVex.Util;
namespace BravoVo.UpgradeService
{
    /// <summary>
    /// 检测版本更新
    /// </summary>
    public class VersionRetriever
    {
        /// <summary>
        /// 获取pos当前版本
        /// </summary>
        /// <returns></returns>
        public static ClientPosInfo GetClientPosVersion()
        {

            ClientPosInfo clientVersionInfo = new ClientPosInfo();
            AppVersion verion = new AppVersion();

            clientVersionInfo.ClientVersion = verion.CurrentVersion;
          
            return clientVersionInfo;
        }
        /// <summary>
        /// 获取升级工具版本
        /// </summary>
        /// <returns></returns>
        public static ClientUpgradeInfo GetPosUpdateVersion()
        {
            ClientUpgradeInfo clientVersionInfo = new ClientUpgradeInfo();
            string clientVersion = string.Empty;          
            // The upgrade tool is looked for in an Upgrade folder that sits beside the working
            // directory, e.g. a working directory of C:\App\Pos gives C:\App\Upgrade.
            string parentDir = Directory.GetParent(Environment.CurrentDirectory).FullName;
            string upgradeDir = Path.Combine(parentDir, "Upgrade");
            if (!Directory.Exists(upgradeDir))
            {
                // When the folder is missing, the returned object's ClientVersion is never
                // assigned, so it keeps whatever value ClientUpgradeInfo starts with.
                Share.Log("检查Pos升级程序目录："+ upgradeDir, true);
                clientVersion = string.Empty;
            }
            else
            {
                try
                {
                    FileVersionInfo verInfo = FileVersionInfo.GetVersionInfo(Path.Combine(upgradeDir, "EllaDex.exe"));
                     // This is the fallback when the file description carries no version: a
                     // description with no underscore, or one that starts with an underscore,
                     // keeps this value.
                     clientVersion = "V10.2000.01.01.01";
                    if (verInfo.FileDescription.IndexOf('_') > 0)
                    {
                        // Takes the text between the first and second underscore: the description
                        // Tool_V11.1001.03.12.12 yields V11.1001.03.12.12.
                        clientVersion = verInfo.FileDescription.Split('_')[1];
                    }
                    
                }
                catch (Exception)
                {
                    // Any failure, including a missing file or a null FileDescription, leaves an
                    // empty version instead of the fallback.
                    clientVersion = string.Empty;
                }
                Share.Log("检查Pos升级工具版本：" + clientVersion, true);
                clientVersionInfo.ClientVersion = clientVersion;
            }
            return clientVersionInfo;
        }

       
        /// <summary>
        /// 检查服务器端版本，如果获取不到则返回空
        /// </summary>
        /// <param name="clientVersion"></param>
        /// <returns></returns>
        public static ServerInfo GetServerVersion(ClientPosInfo clientVersion)
        {         
            // Prefilled fallback returned when offline or when the call throws; clientVersion is
            // read outside the try, so it must not be null.
            ServerInfo serverVersion = new ServerInfo(); ;
            serverVersion.ServerVersion = clientVersion.ClientVersion;
            serverVersion.UpgradeType = 0;
            try
            {
                if (MenuSetting.MainMenuForm.isInternet)
                {
                    UpgradeClient client = new UpgradeClient();
                    serverVersion = client.CheckVersion(clientVersion);
                }
            }
            catch (Exception ex)
            {
                LogRecorder.AddExceptionRec("VersionRetriever", "GetServerVersion", "", "获取服务器端版本信息出现异常", ex, "");
                Util.Notify.Alert("获取服务器端版本信息出现异常，请检查网络", "提 示");
            }
            return serverVersion;
        }

        /// <summary>
        /// 检查服务器端升级工具版本，如果获取不到则返回空
        /// </summary>
        /// <param name="clientVersion"></param>
        /// <returns></returns>
        public static ServerInfo GetPosUpdateServerVersion(ClientUpgradeInfo clientVersion)
        {          
            ServerInfo serverVersion = new ServerInfo(); ;
            serverVersion.ServerVersion = clientVersion.ClientVersion;
            serverVersion.UpgradeType = 0;
            try
            {
                if (MenuSetting.MainMenuForm.isInternet)
                {
                   
                   UpgradeClient client = new UpgradeClient();
                   Share.Log("客户端升级工具版本：" + clientVersion.ClientVersion, true);
                    serverVersion = client.CheckUpgradeVersion(clientVersion);
                    // A null reply is logged and replaced with the same fallback as the offline
                    // case, so this method never returns null.
                    if (serverVersion == null)
                    {
                        LogRecorder.AddExceptionRec("VersionRetriever", "GetPosUpdateServerVersion", "", "未能获取到服务端版本,将不自动升级", new Exception("CheckUpgradeVersion 返回为空"), "");

                        return new ServerInfo()
                        {
                            ServerVersion = clientVersion.ClientVersion,
                            UpgradeType = 0
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                LogRecorder.AddExceptionRec("VersionRetriever", "GetPosUpdateServerVersion", "", "获取服务器端版本信息出现异常", ex, "");
                Util.Notify.Alert("获取服务器端版本信息出现异常，请检查网络", "提 示");
            }
            return serverVersion;
        }
    }
}

/*
 * Runs the start-up checks and loading steps of the POS client. These cover binding the database
 * to this machine's MAC, confirming the service address and branch, storage and POS ids, upgrading
 * the upgrade tool and then the application, upgrading SQL, loading branch info and cached lists,
 * opening the scale and customer display, setting autorun, registering handwriting components, and
 * syncing remote branch settings into the local cache. Most steps read or write settings through
 * BufferList and pass results through static fields on User and MainMenuForm, so call order
 * matters: CheckWcfConfig fills User's POS ids before LoadPosInfo reads them, and LoadPosInfo sets
 * User.posEvtatixWSPay before loadData uses it. Many failures are logged and swallowed, while some
 * paths end the process with Environment.Exit.
 */
namespace BravoVo.UpgradeService
{
    using PriroVex;
    using CybeLix;
    using DorraVik;
    using JalnoVo;
    using BravoVo.App_Code;
    using BravoVo.MenuSetting;
    using BravoVo.PosShowDoubleScreen;
    using BravoVo.Setting;
    using BravoVo.Upgrade;
    using Microsoft.Win32;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
using PelroTor;

    public class AppStartUtil
    {
        /// <summary>
        /// Binds the database to this machine. On first run, when there is no _LocalityMac setting
        /// or its value is empty, the current MAC string is stored. On later runs the stored value
        /// must match one of this machine's addresses; otherwise the user either exits or resets
        /// the data and restarts.
        /// </summary>
        public void CheckMac()
        {
            SysSetting sys = BufferList.GetSysSettingById("_LocalityMac");
            string item = _SysSetting.GetMacAddressStr;
            if ((sys == null) || string.IsNullOrEmpty(sys.Value))
            {
                // Only Id, Name and Value carry data; the flag and description are stored empty.
                SysSetting sysMacSetting = new SysSetting {
                    Id = "_LocalityMac",
                    Name = "本地MAC地址",
                    Value = item,
                    ModifiableFlag = "",
                    Description = ""
                };
                new SysSettingBLL().AddSysSetting(sysMacSetting);
            }
            else
            {
                // An empty current MAC only shows a message and returns, so start-up continues
                // without any comparison.
                if (string.IsNullOrEmpty(item))
                {
                    MessageHelper.ShowInfo("获取不到本机的mac地址，请校验网卡是否正常", null);
                    return;
                }
                // Compares against every address in GetMacAddressList, trimming both sides, so a
                // machine with several adapters passes if any one of them matches the stored
                // value.
                if (!_SysSetting.GetMacAddressList().Any<string>(x => sys.Value.Trim() == x.Trim()))
                {
                    if (MessageHelper.ShowYesNo("拷贝的数据库与本机不匹配，需要重新配置，是否继续？") != DialogResult.Yes)
                    {
                        // Declining the prompt ends the process with exit code 0.
                        Environment.Exit(0);
                    }
                    else
                    {
                        // The data is reset before the restart so that the restarted process
                        // starts from the reset data rather than the copied one.
                        new SysSettingBLL().ResetSqlDataInfo();
                        ConfigUtil.ReStartApp();
                    }
                }
            }
        }

        /// <summary>
        /// When online, pulls this branch's shoubei_* settings from the server and writes them into
        /// the local settings cache. A null reply or one with an empty branchId blanks all five
        /// keys, so values from an earlier branch are not kept. Offline nothing changes, and any
        /// exception is only logged.
        /// </summary>
        public void DownloadAndUploadShoubeiSetting()
        {
            try
            {
                if (NetworkTool.Instance().Internet)
                {
                    string branchId = BufferList.GetSysSettingById("Retail_POSBanchId").Value;
                    var shoubeiNowsSetting = new ShoubeiClient().GetShoubeiBranchSet(branchId);
                    if ((shoubeiNowsSetting != null) && !string.IsNullOrEmpty(shoubeiNowsSetting.branchId))
                    {
                        // Every UpdateSessting call in this class passes true and three empty
                        // strings after the key and value.
                        BufferList.UpdateSessting("shoubei_inst_no", shoubeiNowsSetting.inst_no, true, "", "", "");
                        BufferList.UpdateSessting("shoubei_mch_no", shoubeiNowsSetting.mch_no, true, "", "", "");
                        BufferList.UpdateSessting("shoubei_appsecreateKey", shoubeiNowsSetting.appsecreateKey, true, "", "", "");
                        BufferList.UpdateSessting("shoubei_url", shoubeiNowsSetting.url, true, "", "", "");
                        BufferList.UpdateSessting("shoubei_shop_no", shoubeiNowsSetting.shop_no, true, "", "", "");
                    }
                    else
                    {
                        BufferList.UpdateSessting("shoubei_inst_no", "", true, "", "", "");
                        BufferList.UpdateSessting("shoubei_mch_no", "", true, "", "", "");
                        BufferList.UpdateSessting("shoubei_appsecreateKey", "", true, "", "", "");
                        BufferList.UpdateSessting("shoubei_url", "", true, "", "", "");
                        BufferList.UpdateSessting("shoubei_shop_no", "", true, "", "", "");
                    }
                }
            }
            catch (Exception exception)
            {
                LogRecorder.AddExceptionRec("AppStartUtil", "DownloadAndUploadShoubeiSetting", "", "下载收呗配置信息出现异常", exception, "");
            }
        }

        /// <summary>
        /// Follows the same flow as the shoubei download but for the EleReceipt* keys. The
        /// difference is that a null or empty reply leaves the existing local values untouched
        /// instead of clearing them. Exceptions are only logged.
        /// </summary>
        public void DownloadEleReceiptSetting()
        {
            try
            {
                if (NetworkTool.Instance().Internet)
                {
                    string branchId = BufferList.GetSysSettingById("Retail_POSBanchId").Value;
                    EleReceiptClient eleReceiptClient = new EleReceiptClient();
                    EleReceiptBranchSetEntity eleReceiptNowsSetting = eleReceiptClient.GetEleReceiptBranchSet(branchId);
                    if ((eleReceiptNowsSetting != null) && !string.IsNullOrEmpty(eleReceiptNowsSetting.BranchId))
                    {
                        BufferList.UpdateSessting("EleReceiptSetBranchId", eleReceiptNowsSetting.BranchId, true, "", "", "");
                        BufferList.UpdateSessting("EleReceiptTDCodeAdress", eleReceiptNowsSetting.TwoDimensionalCodeAdress, true, "", "", "");
                        BufferList.UpdateSessting("EleReceiptTDCodeShape", eleReceiptNowsSetting.TwoDimensionalCodeShape, true, "", "", "");
                        BufferList.UpdateSessting("EleReceiptTDCodePrompt1", eleReceiptNowsSetting.TwoDimensionalCodePrompt1, true, "", "", "");
                        BufferList.UpdateSessting("EleReceiptTDCodePrompt2", eleReceiptNowsSetting.TwoDimensionalCodePrompt2, true, "", "", "");
                        BufferList.UpdateSessting("EleReceiptTDCodePrompt3", eleReceiptNowsSetting.TwoDimensionalCodePrompt3, true, "", "", "");
                    }
                }
            }
            catch (Exception exception)
            {
                LogRecorder.AddExceptionRec("AppStartUtil", "DownloadEleReceiptSetting", "", "下载电子发票配置信息出现异常", exception, "");
            }
        }

        /// <summary>
        /// Each import binds the DllRegisterServer export of one file under the relative Hand
        /// folder so that LoadHand can self-register it. The suffixes A to G only tell apart the
        /// otherwise identical entry points.
        /// </summary>
        [DllImport("Hand//InkDiv.dll", EntryPoint="DllRegisterServer")]
        public static extern int DllRegisterServer_A();
        [DllImport("Hand//inkobj.dll", EntryPoint="DllRegisterServer")]
        public static extern int DllRegisterServer_B();
        [DllImport("Hand//mshwchs.dll", EntryPoint="DllRegisterServer")]
        public static extern int DllRegisterServer_C();
        [DllImport("Hand//mshwchs7.dll", EntryPoint="DllRegisterServer")]
        public static extern int DllRegisterServer_D();
        [DllImport("Hand//PIPanel.dll", EntryPoint="DllRegisterServer")]
        public static extern int DllRegisterServer_E();
        [DllImport("Hand//tpcps.dll", EntryPoint="DllRegisterServer")]
        public static extern int DllRegisterServer_F();
        [DllImport("Hand//etfHandProj1.ocx", EntryPoint="DllRegisterServer")]
        public static extern int DllRegisterServer_G();
        ///<summary>
        ///校验WCF设置
        ///</summary>
        public void CheckWcfConfig()
        {
            //WebConfig设置不正确
            if (string.IsNullOrEmpty(_SysSetting.WcfAddress))
            {
                // With no service address the settings dialog is shown. Only a No result exits;
                // any other result continues, even if the address is still empty.
                if (new FrmWcfSettings().ShowDialog() == DialogResult.No)
                {
                    Environment.Exit(0);
                }
            }
            CybeLix.ClientGlobal.BaseAddress = ConfigUtil.GetApiBaseAddress();
            //数据库设置不正确
            var posBranchId = BufferList.GetSysSettingById("Retail_POSBanchId").Value;
            var posStorageId = BufferList.GetSysSettingById("Retail_POSStorageId").Value;
            var posId = BufferList.GetSysSettingById("Retail_PosId").Value;
            // If any one of the three ids is empty, the same dialog is opened again.
            if (string.IsNullOrEmpty(posBranchId) || string.IsNullOrEmpty(posStorageId) || string.IsNullOrEmpty(posId))
            {
                if (new FrmWcfSettings().ShowDialog() == DialogResult.No)
                {
                    Environment.Exit(0);
                }
            }
            // The settings are read again rather than reusing the locals above, so User receives
            // the cached values as they stand after the dialog.
            User.posBranchId = BufferList.GetSysSettingById("Retail_POSBanchId").Value;
            User.posStorageId = BufferList.GetSysSettingById("Retail_POSStorageId").Value;
            User.posId = BufferList.GetSysSettingById("Retail_PosId").Value;

            Share.Log("校验WCF、门店、出货仓、POS机号完成");
        }

        /// <summary>
        /// Only creates or fetches the NetworkTool singleton; no result is checked here.
        /// </summary>
        public void checkoutInternet()
        {
            NetworkTool.Instance();
            Share.Log("校验网络完成");
        }

        /// <summary>
        /// Always reports success; no font is checked.
        /// </summary>
        public bool CheckFont()
        {
            return true;
        }

        /// <summary>
        /// Does nothing when MainMenuForm.isInternet is false. Otherwise it first upgrades the
        /// upgrade tool when UpgradeUtil asks for it, logging any failure and moving on. It then
        /// checks the application itself: if an upgrade is needed, it launches the upgrade app and
        /// exits.
        /// </summary>
        public void CheckAppUpgrade()
        {
            Share.Log(string.Format("检查离线POS程序升级：MainMenuForm.isInternet={0}.", MainMenuForm.isInternet));

            if (!MainMenuForm.isInternet)
            {
                Share.Log(string.Format("检查离线POS程序升级：MainMenuForm.isInternet == false={0}.", !MainMenuForm.isInternet));
                return;
            }

            //检验升级包
            try
            {
                var serverInfo = new ServerInfo();
                var clientInfo = new ClientUpgradeInfo();
                // NeedUpTheUPgrader fills serverInfo and clientInfo through ref. UpThegrade then
                // uses them for the file list and the expected and current versions.
                if (UpgradeUtil.NeedUpTheUPgrader(ref serverInfo, ref clientInfo))
                {
                    this.UpThegrade(serverInfo, clientInfo);
                }
            }
            catch (Exception exceptionUpThe)
            {
                LogRecorder.AddExceptionRec("AppStartUtil", "CheckAppUpgrade", "", "检验门店[升级工具]升级程序升级出现错误", exceptionUpThe);
            }


            try
            {
                // Both the success path and the error path of this stage end the process. Errors
                // are also shown to the user before exit.
                if (UpgradeUtil.NeedUpgrade())
                {
                    UpgradeUtil.LaunchUpgradeApp();
                    Environment.Exit(0);
                }
            }
            catch(Exception exception)
            {
                LogRecorder.AddExceptionRec("AppStartAgent", "CheckAppUpgrade", "", "检验门店POS升级出现错误", exception);
                MessageHelper.ShowInfo("检验升级包:" + exception.Message);
                Environment.Exit(0);
            }

            Share.Log("校验升级包完成");
        }

        /// <summary>
        /// Runs the SQL upgrade, reporting through the worker, and then UpdateSqlite. Nothing is
        /// caught here, so exceptions reach the caller and the completion log is skipped.
        /// </summary>
        public void CheckSqlUpgrade(BackgroundWorker backgroundWorker)
        {
            UpgradeUtil.UpgradeSql(backgroundWorker);

            UpgradeUtil.UpdateSqlite();
            Share.Log("升级SQL完成", true);
        }

        /// <summary>
        /// Replaces the upgrade tool in the Upgrade folder beside the current directory. It
        /// downloads each server file in chunks, extracts each archive into its own timestamped
        /// folder, and checks the version of the first extracted EllaDex.exe. It then backs up
        /// Upgrade and copies the new files over it, restoring from the backup if the copy throws.
        /// Each failed check logs and returns before Upgrade is touched; download errors propagate
        /// to CheckAppUpgrade.
        /// </summary>
        public void UpThegrade(ServerInfo serverInfo, ClientUpgradeInfo clientInfo)
        {
            // For example, with current directory C:\Pos\Main the parent is C:\Pos, downloads go
            // to C:\Pos\UpThegradeDownload and the tool lives in C:\Pos\Upgrade.
            DirectoryInfo directoryParent = Directory.GetParent(Environment.CurrentDirectory);//获取当前文件上层目录   TalleNiaMainUpgrade父
            string upTheGradeParentDir = directoryParent.FullName;                                    //TalleNiaMainUpgrade父目录
            string targetUpGradeDir = Path.Combine(directoryParent.FullName,"UpThegradeDownload"); //UpThegrade升级包.因为升级工具不变，升级包解压后文件夹名称需正确
            
            //删除上次下载解压的文件
            if (Directory.Exists(targetUpGradeDir))
            {
                // Removing old files is best effort. On failure it is logged, and CreateDirectory
                // below simply reuses the existing folder.
                try
                {
                    LogRecorder.AddEventRec("删除[升级工具]历史压缩包解压文件夹", "");
                    Directory.Delete(targetUpGradeDir,true);
                }
                catch (Exception exception)
                {
                    LogRecorder.AddExceptionRec("", "UpThegrade", "", "删除升级工具历史压缩文件失败：" + exception.Message, exception);
                }
            }

            //创建新的解压文件夹
            LogRecorder.AddEventRec("创建[升级工具]压缩包解压文件夹", "");
            Directory.CreateDirectory(targetUpGradeDir);

            //下载升级包
            LogRecorder.AddEventRec("开始下载[升级工具]升级压缩包", "");
            
            var upgradeClient = new UpgradeEntry
            {
                 ServerInfo = serverInfo,
                 ExtractRootDirPath   = targetUpGradeDir //解压完成后就是  targetDir  下的文件夹
            };
            // Chunk size in bytes requested per download call, i.e. 100 × 1024.
            const long offset = 102400;
            foreach (var filePath in serverInfo.Files)
            {
                //服务器上压缩包的路径
                KMFile clientFile = new KMFile();
                long startIndex = 0;
                var fileInfo = new FileInfo(filePath);
                clientFile.FielPath = filePath;
                clientFile.FileName = fileInfo.Name;
                clientFile.OffSet = offset;

                //压缩包下载后存放的路径
                var targetPath = Path.Combine(targetUpGradeDir, fileInfo.Name);
                // DictPackPath keys are local archive paths. The values stay empty until
                // extraction assigns each archive its folder.
                if(!upgradeClient.DictPackPath.ContainsKey(targetPath))
                {
                    upgradeClient.DictPackPath.Add(targetPath,"");
                }
                var newFilePath = Path.Combine(targetUpGradeDir, clientFile.FileName);
                // Downloads by offset. Each call asks for OffSet bytes starting at CurrentIndex,
                // writes them at that position, and advances by the bytes actually returned, until
                // startIndex reaches the FileSize the server reported. For example, FileSize
                // 250000 gives chunks at 0, 102400 and 204800, the last one 45200 bytes long.
                do
                {
                    var uClient = new UpgradeClient();
                    clientFile.CurrentIndex = startIndex;
                    // FileData is cleared so the request object does not carry the previous chunk.
                    // clientFile is then replaced by the reply, which supplies FileData and
                    // FileSize.
                    clientFile.FileData = null;
                    clientFile.OffSet = offset;
                    clientFile = uClient.DownloadFile(clientFile);

                    // A new stream starts at position 0, so seeking from Current is the same as
                    // seeking from the start. OpenOrCreate keeps the bytes written by earlier
                    // chunks.
                    using (var fs = new FileStream(newFilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                    {
                        fs.Seek(startIndex, SeekOrigin.Current);
                        fs.Write(clientFile.FileData, 0, clientFile.FileData.Length);
                        fs.Flush();
                    }

                    startIndex += clientFile.FileData.Length;
                } while (startIndex < clientFile.FileSize);
            }
            LogRecorder.AddEventRec("[升级工具]升级压缩包下载完成", "");

            //解压升级包
            var zipHelper = new ZipHelper();
            // Copies the keys into a separate dictionary first, so DictPackPath values can be
            // reassigned inside the loop without enumerating the dictionary being modified.
            var needExtractPath = upgradeClient.DictPackPath.Keys.ToDictionary(key => key, key => upgradeClient.DictPackPath[key]);
            LogRecorder.AddEventRec("开始解压[升级工具]升级包", "");
            foreach (var packFile in needExtractPath.Keys)
            {
                // Each archive gets a new timestamped folder next to it, and DictPackPath then
                // maps the archive to that folder.
                var targetPath = GetExtractTargetDir(packFile);
                upgradeClient.DictPackPath[packFile] = targetPath;
                zipHelper.ExtractPackFile(packFile, targetPath, "ZIP_PASSWORD_PLACEHOLDER");
            }
            LogRecorder.AddEventRec("[升级工具]升级包解压完成", "");
          
            //验证升级包版本
            LogRecorder.AddEventRec("开始验证下载的[升级工具]升级包的版本信息", "");
            var dictSourcePath = upgradeClient.DictPackPath.Keys;
            if (dictSourcePath.Count == 0)
            {
                var exception = new Exception("[升级工具]升级包的数目为0，未下载升级包");
                LogRecorder.AddExceptionRec("AppStartUtil", "UpThegrade", "", "判断[升级工具]升级包版本匹配出现异常", exception);
                return;
            }
            // Only the first archive's folder, in the dictionary's enumeration order, is
            // version-checked and later copied into Upgrade.
            string tempFolder = upgradeClient.DictPackPath[dictSourcePath.ToList()[0]];
            if ((tempFolder != null) && Directory.Exists(tempFolder))
            {
                var serverVersion = "";
                try
                {
                    // The version is the text after the first underscore of EllaDex.exe's
                    // FileDescription; for example, "Tool_1.2.3" gives "1.2.3". A missing file, a
                    // null description or a missing underscore lands in the catch. That leaves an
                    // empty version, which fails the comparison below unless ServerVersion is also
                    // blank.
                    serverVersion = FileVersionInfo.GetVersionInfo(Path.Combine(tempFolder, "EllaDex.exe")).FileDescription.Split('_')[1];
                }
                catch (Exception)
                {
                    serverVersion = "";
                    var ex = new Exception("获取[[升级工具]压缩包版本失败,地址：" + tempFolder);
                    LogRecorder.AddExceptionRec("AppStartUtil", "UpThegrade", "", "获取升级工具压缩包版本失败", ex);
                   
                }
                if (serverVersion.Trim() != serverInfo.ServerVersion.Trim())
                {
                    var exception = new Exception(string.Format("[升级工具]新版本号应该是 {0} ，实际是 {1}",serverInfo.ServerVersion, clientInfo.ClientVersion));
                    LogRecorder.AddExceptionRec("AppStartUtil", "UpThegrade", "", "下载的新版本与预期版本号不一致", exception);
                    return;
                }
                else
                {
                    LogRecorder.AddEventRec("[升级工具]升级包版本信息正常:" + serverVersion, "");
                }
            }
            else
            {
                var exception = new Exception(string.Format("路径{0}没有找到解压后的[升级工具]升级包",tempFolder));
                LogRecorder.AddExceptionRec("AppStartUtil", "UpThegrade", "", "判断[升级工具]升级包版本匹配出现异常", exception);
                return;
            }
            
            //备份升级工具
            LogRecorder.AddEventRec("开始备份[升级工具]升级包", "");
            if (upTheGradeParentDir != null && !Directory.Exists(upTheGradeParentDir))
            {
                var exception = new ArgumentException(string.Format("未找到[升级工具]程序根目录:{0}",upTheGradeParentDir));
                LogRecorder.AddExceptionRec("AppStartUtil", "UpThegrade", "", "升级工具根目录不存在", exception);
                return;
            }
            var posRootDirInfo = new DirectoryInfo(upTheGradeParentDir);
            // The backup folder sits beside the download folder and is named
            // UpThegradeDownload_UpergradeBackUp_, then the client version, an underscore and a
            // 14-digit yyyyMMddHHmmss stamp.
            var posBackupDirName = targetUpGradeDir + "_UpergradeBackUp_" + clientInfo.ClientVersion
                                       + "_" + DateTime.Now.ToString("yyyyMMddHHmmss");
            var posBackUpDirInfo = new DirectoryInfo(posBackupDirName);
            if (posRootDirInfo != null)
            {
                //清除上次备份的文件
                var upergradeBackUpFolder = posRootDirInfo
                    .GetDirectories()
                    .Where(x => x.Name.StartsWith("UpThegradeDownload_UpergradeBackUp")).ToList();
                foreach (var item in upergradeBackUpFolder)
                {
                    item.Delete(true);
                }
            }
            else
            {
                var ex = new ArgumentException(string.Format("[升级工具]程序根目录:{0} 有误", upTheGradeParentDir));
                LogRecorder.AddExceptionRec("AppStartUtil", "UpThegrade", "", "离线POS程序根目录有误", ex);
                return;
            }

            if (!System.IO.Directory.Exists(posBackUpDirInfo.FullName))
            {
                System.IO.Directory.CreateDirectory(posBackUpDirInfo.FullName);
            }
            // Backs up only the files directly inside Upgrade; subfolders are not copied.
            foreach (var file in Directory.GetFiles(Path.Combine(upTheGradeParentDir, "Upgrade")).Select(childFile => new FileInfo(childFile))) 
            {
                LogRecorder.AddEventRec(file.Name + $"是否存在：{System.IO.File.Exists(System.IO.Path.Combine(upTheGradeParentDir, "Upgrade"))}", "CopyFolder");
                file.CopyTo(Path.Combine(posBackUpDirInfo.FullName, file.Name), true);
                LogRecorder.AddEventRec($"复制文件：{file.Name}", "BackupCopyFolder");
            }
            LogRecorder.AddEventRec("[升级工具]升级包备份完成,备份路径:" + posBackUpDirInfo.FullName, "");

            //替换升级工具
            LogRecorder.AddEventRec("开始替换[升级工具]程序", "");
            try
            {
                // Copies the extracted files over Upgrade and then deletes the extracted folder.
                // If anything throws, the backup folder is copied back over Upgrade and the error
                // is logged.
                var source = upgradeClient.DictPackPath[upgradeClient.DictPackPath.Keys.ToList()[0]];
                FileHelper.CopyFolder(upgradeClient.DictPackPath[upgradeClient.DictPackPath.Keys.ToList()[0]],
                   Path.Combine(upTheGradeParentDir, "Upgrade"), FileLogRecorder.Instance, true);
                Directory.Delete(source, true);
            }
            catch (Exception exception)
            {
                FileHelper.CopyFolder(posBackupDirName,
                                 Path.Combine(upTheGradeParentDir, "Upgrade"), FileLogRecorder.Instance, false);
                LogRecorder.AddExceptionRec("AppStartUtil", "UpThegrade", "", "替换[升级工具]程序出现异常", exception);
            }
            
        }

        /// <summary>
        /// Builds ZipTemp_ + archive file name (with extension) + _ + yyyyMMddHHmmss inside the
        /// archive's own folder. For example, ...\UpThegradeDownload\tool.zip gives
        /// ...\UpThegradeDownload\ZipTemp_tool.zip_ followed by the stamp. A missing archive is
        /// only logged, and the path is still returned.
        /// </summary>
        private string GetExtractTargetDir(string zipFilePath)
        {
            if (!File.Exists(zipFilePath))
            {
                var exception = new FileNotFoundException(string.Format("[升级工具]压缩文件未找到:{0}", zipFilePath));
                LogRecorder.AddExceptionRec("UpgradeService", "GetExtractTargetDir", "", "获取[升级工具]解压目标路径出现异常", exception);
            }
            var file = new FileInfo(zipFilePath);
            var dir = Path.GetDirectoryName(zipFilePath);
            var tempDir = String.Format("{0}{1}_{2}", "ZipTemp_", file.Name, DateTime.Now.ToString("yyyyMMddHHmmss"));
            // GetDirectoryName returns null for a root path. The empty string then makes the
            // result relative to the current directory.
            if (dir == null)
            {
                dir = "";
            }
            return Path.Combine(dir, tempDir);
        }

        /// <summary>
        /// Depends on User.posBranchId and posStorageId already being set by CheckWcfConfig. The
        /// POS branch supplies its name and delivery branch, and the storage branch supplies its
        /// name and StoneWeightDiff. posEvtatixWSPay is true only when the setting is exactly "1".
        /// </summary>
        public void LoadPosInfo()
        {
            var branch = new BranchBLL().Load(User.posBranchId);
            User.posBranchName = branch.Name;

            User.deliveryBranchId = branch.DeliveryBranchId;
            User.posStorageName = new BranchBLL().Load(User.posStorageId).Name;

            User.pickType = BufferList.GetSysSettingById("Branch_Pick_Type").Value;
            User.StoneWeightDiff = new BranchBLL().Load(User.posStorageId).StoneWeightDiff;
            User.posEvtatixWSPay = BufferList.GetSysSettingById("Pos_Evtatix_WSPay").Value == "1";
        }

        /// <summary>
        /// Reports _SysSetting.WebVersionNumber for this branch and POS to the server. It then
        /// stores AppVersion.CurrentVersion under the PosVersion app setting when the stored value
        /// differs. The stored value is read before the upload, and an upload exception skips the
        /// local update.
        /// </summary>
        public void UpLoadPosVersion()
        {
            var localVersion = ConfigUtil.GetAppSettingValue("PosVersion");
            var posId = BufferList.GetSysSettingById("Retail_PosId").Value;
            var posBranchId = BufferList.GetSysSettingById("Retail_POSBanchId").Value;
            var request = new UploadPosVersionRequest()
            {
                BranchId = posBranchId,
                CurrentVersion = _SysSetting.WebVersionNumber,
                PosId = posId
            };
            new UtilClient().UploadPosVersion(request);

            //更新本地记录的版本
            if (localVersion != new AppVersion().CurrentVersion)
                ConfigUtil.AddAppSetting("PosVersion", new AppVersion().CurrentVersion);
        }

        /// <summary>
        /// CheckTime runs first, then LoadPosInfo, which needs the User ids. The version upload
        /// runs only when MainMenuForm.isInternet is true, and any exception from it propagates and
        /// skips the final log.
        /// </summary>
        public void LoadlocalhostResources()
        {
            _SysSetting.CheckTime();
            this.LoadPosInfo();
            BufferList.LoadReserveItem();
            BufferList.LoadClsSortItem();
            BufferList.LoadCanShowCls();
            BufferList.LoadCanRetailCls();
            BufferList.LoadPosSettingDisplayItem();
            SheetIdInfo.GetSheetID();
            new GiftInfo().loadId();
            if (MainMenuForm.isInternet)
            {
                this.UpLoadPosVersion();
            }
            Share.Log("加载本地资源完成",true);
        }

        public void loadData()
        {
            try
            {
                // Any exception in the scale or customer display setup is swallowed, so autorun
                // registration and the second screen below still run.
                MainMenuForm.ScaleSettingParams = new string[] {
                    BufferList.GetSysSettingById("Pos_Scale_BaudRate").Value,
                    BufferList.GetSysSettingById("Pos_Scale_DataLength").Value,
                    BufferList.GetSysSettingById("Retail_weighScale_Port").Value,
                    BufferList.GetSysSettingById("Pos_Scale_StopLength").Value,
                    BufferList.GetSysSettingById("Pos_Scale_OddEven").Value,
                    BufferList.GetSysSettingById("Pos_Scale_KGtoG").Value
                 };
                string weightScaleType = BufferList.GetSysSettingById("Retail_WeighScale_Type").Value;
                string printCut = BufferList.GetSysSettingById("Print_Cut").Value;
                // A scale type of "0" or empty means no scale is initialised. Otherwise ScaleInit
                // receives the six values in exactly the order listed above.
                if (weightScaleType != "0" && !string.IsNullOrEmpty(weightScaleType))
                {
                    CalculateWeightScale.weightCalculateFactory.ScaleInit(weightScaleType, MainMenuForm.ScaleSettingParams);
                }
                if (BufferList.GetSysSettingById("Customer_Display_IsActive").Value == "1")
                {
                    MainMenuForm.customerDisplayInstance.OpenPort();
                }
            }
            catch
            {
            }
            // Registers this executable's path under the name QuaneRelPos; RegPOSSystem decides
            // whether to add or remove it.
            this.RegPOSSystem("QuaneRelPos", Application.ExecutablePath);
            // The second-screen form appears only when IsDoubleScreen is "1", more than one screen
            // exists and posEvtatixWSPay is false. It is placed at the second screen's top-left
            // and passed to WindowFromNoActivate before Show.
            if (BufferList.GetSysSettingById("IsDoubleScreen").Value == "1")
            {
                Screen[] allScreens = Screen.AllScreens;
                if (allScreens.Count<Screen>() > 1)
                {
                    if (!User.posEvtatixWSPay)
                    {
                        ScreenForm2 itemCommendInstance = ShowItemCommendPicture2.GetItemCommendInstance();
                        itemCommendInstance.Location = allScreens[1].Bounds.Location;
                        TalleNia_Controls.Win32.Win32Tool.WindowFromNoActivate(itemCommendInstance.Handle);
                        itemCommendInstance.Show();
                    }
                }
            }
        }

        /// <summary>
        /// A System_PosAutoStart value of "0" adds or updates the autorun entry, any other
        /// non-empty value removes it, and an empty value changes nothing. All errors are
        /// swallowed.
        /// </summary>
        public void RegPOSSystem(string regName, string startUpPath)
        {
            try
            {
                string slabelID = BufferList.GetSysSettingById("System_PosAutoStart").Value;
                if (!string.IsNullOrEmpty(slabelID))
                {
                    bool isAddReg = slabelID == "0";
                    this.RegCompStartRun(regName, startUpPath, isAddReg);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Works on the HKEY_LOCAL_MACHINE Run key; CreateSubKey opens it if it already exists. A
        /// failure of CreateSubKey is outside this try and is swallowed by RegPOSSystem. The value
        /// is rewritten only when it is missing or differs from startUpPath, and errors inside the
        /// try are shown in a message box.
        /// </summary>
        private void RegCompStartRun(string regName, string startUpPath, bool isAddReg)
        {
            RegistryKey key = Registry.LocalMachine;
            RegistryKey key2 = key.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run");
            try
            {
                if (isAddReg)
                {
                    if (key2.GetValue(regName) == null)
                    {
                        key2.SetValue(regName, startUpPath);
                    }
                    else if (string.Compare(key2.GetValue(regName).ToString(), startUpPath) != 0)
                    {
                        key2.SetValue(regName, startUpPath);
                    }
                }
                else if (key2.GetValue(regName) != null)
                {
                    key2.DeleteValue(regName, false);
                }
                key.Close();
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message.ToString(), "提示", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Registers the seven Hand components only when the ETFHandProj1.ETFHand Clsid key is
        /// absent from HKEY_CLASSES_ROOT, so later starts skip this once the key exists. Return
        /// codes are ignored.
        /// </summary>
        public void LoadHand()
        {
            if (Registry.ClassesRoot.OpenSubKey(@"ETFHandProj1.ETFHand\Clsid", true) == null)
            {
                DllRegisterServer_A();
                DllRegisterServer_B();
                DllRegisterServer_C();
                DllRegisterServer_D();
                DllRegisterServer_E();
                DllRegisterServer_F();
                DllRegisterServer_G();
            }
        }
        

        /// <summary>
        /// A valid server reply overwrites the local Evtatix* keys. Unlike the other download
        /// methods, a null or empty reply pushes the local settings up to the server instead, but
        /// only when the local EvtatixBranchId is non-empty. Exceptions are only logged.
        /// </summary>
        public void DownloadAndUploadEvtatixSetting()
        {
            try
            {
                if (NetworkTool.Instance().Internet)
                {
                    var branchId = BufferList.GetSysSettingById("Retail_POSBanchId").Value;
                    var evtatixClient = new EvtatixClient();
                    var evtatixNowsSetting = evtatixClient.GetEvtatixBranchSet(branchId);
                    if (evtatixNowsSetting != null && !string.IsNullOrEmpty(evtatixNowsSetting.BranchId))
                    {
                        BufferList.UpdateSessting("EvtatixSetBranchId", evtatixNowsSetting.BranchId, true, "", "", "");
                        BufferList.UpdateSessting("EvtatixCustID", evtatixNowsSetting.EvtatixCustID, true, "", "", "");
                        BufferList.UpdateSessting("EvtatixCustKey", evtatixNowsSetting.EvtatixCustKey, true, "", "", "");
                        // The server field EvtatixReturnKey is stored under the EvtatixKey
                        // setting, and the upload below reads it back from that same key.
                        BufferList.UpdateSessting("EvtatixKey", evtatixNowsSetting.EvtatixReturnKey, true, "", "", "");
                        BufferList.UpdateSessting("EvtatixBranchId", evtatixNowsSetting.EvtatixBranchId, true, "", "", "");
                        BufferList.UpdateSessting("EvtatixProxyIP", evtatixNowsSetting.EvtatixProxyIP, true, "", "", "");
                        BufferList.UpdateSessting("EvtatixProxyPort", evtatixNowsSetting.EvtatixProxyPort, true, "", "", "");
                        BufferList.UpdateSessting("EvtatixDefaultType", evtatixNowsSetting.EvtatixDefaultType, true, "", "", "");
                        BufferList.UpdateSessting("EvtatixShowUnCheap", evtatixNowsSetting.EvtatixShowUnCheap, true, "", "", "");
                    }
                    else
                    {
                        var evtatixBranchSetEntity = new EvtatixBranchSetEntity()
                        {
                            BranchId = branchId,
                            EvtatixCustID = BufferList.GetSysSettingById("EvtatixCustID").Value,
                            EvtatixCustKey = BufferList.GetSysSettingById("EvtatixCustKey").Value,
                            EvtatixReturnKey = BufferList.GetSysSettingById("EvtatixKey").Value,
                            EvtatixBranchId = BufferList.GetSysSettingById("EvtatixBranchId").Value,
                            EvtatixProxyIP = BufferList.GetSysSettingById("EvtatixProxyIP").Value,
                            EvtatixProxyPort = BufferList.GetSysSettingById("EvtatixProxyPort").Value,
                            EvtatixDefaultType = BufferList.GetSysSettingById("EvtatixDefaultType").Value,
                            EvtatixShowUnCheap = BufferList.GetSysSettingById("EvtatixShowUnCheap").Value,
                        };
                        if (!string.IsNullOrEmpty(evtatixBranchSetEntity.EvtatixBranchId))
                        {
                            evtatixClient.UpLoadEvtatixBranchSet(evtatixBranchSetEntity);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                LogRecorder.AddExceptionRec("AppStartUtil", "DownloadAndUploadEvtatixSetting", "", "下载上传享钱配置信息出现异常", exception, "");
            }
        }
    }


}

using System;
using System.IO;
using System.Linq;
using System.Reflection;
using CybeLix;
using PosApi;
using Xunit;

namespace Tools.Tests
{
    /// <summary>
    /// The POS's check for a newer upgrade program (AppStartUtil.UpThegrade) against the /posapi stand-in: it is offered
    /// the upgrade program's package, not the POS's, and each file the check lists is fetched in 100 KB pieces with the
    /// listed path sent back as FielPath.
    /// </summary>
    public class UpgradePackageTests
    {
        [Fact]
        public void UpgraderPackageListedByTheCheckDownloads()
        {
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            string versionDir = Path.Combine(baseDir, "UpThegradePack", "V10.2022.10.01.01");
            Directory.CreateDirectory(versionDir);
            Directory.CreateDirectory(Path.Combine(baseDir, "Upgrade", "V20.29.16.20221001"));
            File.WriteAllText(Path.Combine(baseDir, "Upgrade", "V20.29.16.20221001", "KMShopOnLine_Setup_V20.29.16.20221001.zip"), "pos");
            byte[] zip = new byte[250000];
            new Random(1).NextBytes(zip);
            File.WriteAllBytes(Path.Combine(versionDir, "EllaDex_Setup.zip"), zip);
            string url = "http://127.0.0.1:" + StoreServer.Tests.SiteFixture.FreePort();
            PosApiServer server = new PosApiServer(new Seed(null), new Store(null), "", "");
            server.Start(url + "/");
            try
            {
                ClientGlobal.BaseAddress = url;
                ServerInfo info = new UpgradeClient().CheckUpgradeVersion(new ClientUpgradeInfo { ClientVersion = "V10.2022.09.30.01" });
                Assert.Equal("V10.2022.10.01.01", info.ServerVersion);
                string listed = Assert.Single(info.Files);
                KMFile file = new KMFile { FielPath = listed, FileName = new FileInfo(listed).Name, OffSet = 102400 };
                MemoryStream got = new MemoryStream();
                do
                {
                    file.CurrentIndex = got.Length;
                    file.FileData = null;
                    file = new UpgradeClient().DownloadFile(file);
                    got.Write(file.FileData, 0, file.FileData.Length);
                } while (got.Length < file.FileSize);
                Assert.True(zip.SequenceEqual(got.ToArray()));
            }
            finally
            {
                server.Stop();
                Directory.Delete(Path.Combine(baseDir, "Upgrade"), true);
                Directory.Delete(Path.Combine(baseDir, "UpThegradePack"), true);
            }
        }

        /// <summary>
        /// After the POS has upgraded the upgrade program, a POS upgrade starts EllaDex from Upgrade/, not the old copy
        /// that AppStartUtil.UpThegrade backed up beside it (UpgradeUtil.LaunchUpgradeApp's search, from the POS folder up).
        /// </summary>
        [Fact]
        public void PosUpgradeStartsTheUpgradeProgramInUpgradeNotItsBackup()
        {
            string root = Path.Combine(Path.GetTempPath(), "UpgradePackage_" + Guid.NewGuid().ToString("N"));
            string[] dirs = { "BravoVo", "Upgrade", "UpThegradeDownload_UpergradeBackUp_V10.2022.09.30.01_20261214045517" };
            foreach (string d in dirs) Directory.CreateDirectory(Path.Combine(root, d));
            File.WriteAllText(Path.Combine(root, dirs[1], "EllaDex.exe"), "");
            File.WriteAllText(Path.Combine(root, dirs[2], "EllaDex.exe"), "");
            string bravoVo = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", "BravoVo", "bin",
                new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent.Name, "net48", "BravoVo.exe");
            MethodInfo search = Assembly.LoadFrom(bravoVo).GetType("BravoVo.UpgradeService.UpgradeUtil")
                .GetMethod("SearchUpgradeDirInPath", BindingFlags.NonPublic | BindingFlags.Static);
            try
            {
                Assert.Equal(Path.Combine(root, "Upgrade", "EllaDex.exe"), search.Invoke(null, new object[] { Path.Combine(root, "BravoVo") }));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }
    }
}

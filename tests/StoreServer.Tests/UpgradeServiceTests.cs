using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using ElleRio.Upgrade.BaseInfo;
using ElleRio.Upgrade.Enums;
using ICSharpCode.SharpZipLib.Zip;
using MireLio.Contract.Upgrade.IWebPosUpgradeService;
using Xunit;

namespace StoreServer.Tests
{
    public class UpgradeServiceTests : IClassFixture<SiteFixture>
    {
        private const string Version = "V10.2020.01.01.01";
        private readonly SiteFixture _site;
        private readonly string _package;
        private readonly byte[] _changedDll = new byte[150000];
        private readonly byte[] _sameConfig = new byte[] { 1, 2, 3 };

        public UpgradeServiceTests(SiteFixture site)
        {
            _site = site;
            new Random(3).NextBytes(_changedDll);
            _package = Path.Combine(site.SiteDir, "UpgradePack", "KMShopOnLine_Setup_" + Version + ".zip");
            if (!File.Exists(_package))
            {
                using (ZipOutputStream zip = new ZipOutputStream(File.Create(_package)))
                {
                    zip.SetLevel(0);
                    zip.PutNextEntry(new ZipEntry("bin/a.dll"));
                    zip.Write(_changedDll, 0, _changedDll.Length);
                    zip.PutNextEntry(new ZipEntry("pos.config"));
                    zip.Write(_sameConfig, 0, _sameConfig.Length);
                }
            }
        }

        private IWebPosUpgradeWCFService Upgrade()
        {
            return _site.Channel<IWebPosUpgradeWCFService>("WebPosUpgrade/WebPosUpgradeWCFService.svc");
        }

        /// <summary>Downloads a file the way the upgrade program does: 100 KB chunks.</summary>
        private byte[] Download(IWebPosUpgradeWCFService upgrade, string path, out int chunks)
        {
            chunks = 0;
            using (MemoryStream result = new MemoryStream())
            {
                KMFile file = new KMFile { FielPath = path, FileName = Path.GetFileName(path) };
                do
                {
                    file.CurrentIndex = result.Length;
                    file.FileData = null;
                    file.OffSet = 102400;
                    file = upgrade.DownLoadFile(file);
                    result.Write(file.FileData, 0, file.FileData.Length);
                    chunks++;
                } while (result.Length < file.FileSize);
                return result.ToArray();
            }
        }

        [Fact]
        public void NewerPackage_IsAnnouncedAndHandedOutInChunks()
        {
            IWebPosUpgradeWCFService upgrade = Upgrade();

            ServerInfo info = upgrade.CheckVersion(new ClientInfo { ClientType = "BravoVo", ClientVersion = "V9.2013.12.26.01" });

            Assert.Equal(UpgradeType.HasUpgrade, info.UpgradeType);
            Assert.Equal(Version, info.ServerVersion);
            string served = Assert.Single(info.Files);
            int chunks;
            byte[] data = Download(upgrade, served, out chunks);
            Assert.Equal(File.ReadAllBytes(_package), data);
            Assert.True(chunks > 1);
        }

        [Fact]
        public void SameVersion_NeedsNoUpgrade()
        {
            ServerInfo info = Upgrade().CheckVersion(new ClientInfo { ClientType = "BravoVo", ClientVersion = Version });

            Assert.Equal(UpgradeType.NOP, info.UpgradeType);
            Assert.Empty(info.Files);
        }

        [Fact]
        public void ClientHashes_GiveAPackageOfTheChangedFilesOnly()
        {
            IWebPosUpgradeWCFService upgrade = Upgrade();
            string sep = Path.DirectorySeparatorChar.ToString();
            Dictionary<string, string> hashes = new Dictionary<string, string>
            {
                { sep + "pos.config", Hash(_sameConfig) },
                { sep + "bin" + sep + "a.dll", Hash(new byte[] { 9 }) }
            };

            ServerInfo info = upgrade.CheckVersion(new ClientInfo { ClientType = "BravoVo", ClientVersion = "V9.2013.12.26.01", HashTable = hashes });

            string delta = Assert.Single(info.Files);
            Assert.NotEqual(Path.GetFullPath(_package), Path.GetFullPath(Path.Combine(_site.SiteDir, delta)));
            int chunks;
            byte[] data = Download(upgrade, delta, out chunks);
            using (ZipFile zip = new ZipFile(new MemoryStream(data)))
            {
                Assert.Equal(new[] { "bin/a.dll" }, zip.Cast<ZipEntry>().Where(e => e.IsFile).Select(e => e.Name).ToArray());
            }
        }

        [Fact]
        public void FileOutsideTheUpgradeFolder_IsNotHandedOut()
        {
            KMFile file = Upgrade().DownLoadFile(new KMFile { FielPath = Path.Combine(_site.SiteDir, "Web.config"), OffSet = 102400 });

            Assert.Null(file);
        }

        [Fact]
        public void PictureInTheUploadFolder_IsHandedOut()
        {
            byte[] picture = { 0x89, 0x50, 0x4E, 0x47, 7 };
            Directory.CreateDirectory(Path.Combine(_site.SiteDir, "Upload", "items"));
            File.WriteAllBytes(Path.Combine(_site.SiteDir, "Upload", "items", "1001.png"), picture);
            string errmsg = "";

            KMFile file = Upgrade().DownLoadPictureFile(new KMFile { FielPath = "/Upload/items/1001.png", FileName = "1001.png", OffSet = 102400 }, false, ref errmsg);

            Assert.True(file != null, errmsg);
            Assert.Equal(picture, file.FileData);
        }

        private static string Hash(byte[] data)
        {
            using (HashAlgorithm hash = HashAlgorithm.Create())
            {
                return BitConverter.ToString(hash.ComputeHash(data));
            }
        }
    }

    public class UpgradeVersionOrderTests : IClassFixture<SiteFixture>
    {
        private readonly SiteFixture _site;

        public UpgradeVersionOrderTests(SiteFixture site)
        {
            _site = site;
        }

        [Fact]
        public void NewestPackage_IsChosenByVersionNumberNotByName()
        {
            foreach (string version in new[] { "V20.9.1.20220101", "V20.10.1.20220201" })
                File.WriteAllText(Path.Combine(_site.SiteDir, "UpgradePack", "KMShopOnLine_Setup_" + version + ".zip"), "pos");

            ServerInfo info = _site.Channel<IWebPosUpgradeWCFService>("WebPosUpgrade/WebPosUpgradeWCFService.svc")
                .CheckVersion(new ClientInfo { ClientType = "BravoVo", ClientVersion = "V20.8.1.20211201" });

            Assert.Equal("V20.10.1.20220201", info.ServerVersion);
            Assert.Equal("KMShopOnLine_Setup_V20.10.1.20220201.zip", Path.GetFileName(Assert.Single(info.Files)));
        }
    }
}

using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.CSharp;
using Xunit;

namespace Tools.Tests
{
    /// <summary>
    /// EllaDex.exe started as the POS starts it (EllaDex.exe &lt;path of BravoVo.exe&gt;), from the
    /// Upgrade folder beside a temporary POS folder, against the store server's upgrade service.
    /// </summary>
    public class UpgradeTests : IClassFixture<UpgradeSite>, IDisposable
    {
        private const string OldVersion = "V20.29.15.20220930";
        private const string NewVersion = "V20.29.16.20221001";
        private readonly UpgradeSite _site;
        private readonly string _root;
        private readonly string _posDir;

        public UpgradeTests(UpgradeSite site)
        {
            _site = site;
            _root = Path.Combine(Path.GetTempPath(), "PosRoot_" + Guid.NewGuid().ToString("N"));
            _posDir = Path.Combine(_root, "BravoVo");
            Directory.CreateDirectory(Path.Combine(_posDir, "BravoVo_Data"));
            Directory.CreateDirectory(Path.Combine(_posDir, "sub"));
            BuildPos(OldVersion, Path.Combine(_posDir, "BravoVo.exe"));
            File.WriteAllText(Path.Combine(_posDir, "lib.dll"), "old lib");
            File.WriteAllText(Path.Combine(_posDir, "sub", "x.dll"), "old x");
            File.WriteAllText(Path.Combine(_posDir, "BravoVo.exe.config"),
                "<configuration><appSettings><add key=\"SQLiteDatabase\" value=\"BravoVo_Data/BravoVo_Data_Base.db\" /></appSettings></configuration>");
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + Path.Combine(_posDir, "BravoVo_Data", "BravoVo_Data_Base.db")))
            {
                conn.Open();
                using (SQLiteCommand cmd = new SQLiteCommand("create table SysSetting(Id varchar(50) primary key, Name varchar(100), Value varchar(200), ModifiableFlag varchar(10), Description varchar(200))", conn))
                    cmd.ExecuteNonQuery();
            }

            string upgradeDir = Path.Combine(_root, "Upgrade");
            UpgradeSite.CopyDir(Path.Combine(site.Root, "EllaDex", "bin", site.Configuration, "net48"), upgradeDir);
            string config = Path.Combine(upgradeDir, "EllaDex.exe.config");
            File.WriteAllText(config, File.ReadAllText(config).Replace(
                "http://127.0.0.1/MireLio.Hosting/WebPosUpgrade/WebPosUpgradeWCFService.svc", site.UpgradeServiceUrl));
        }

        [Fact]
        public void NewerPackage_ReplacesThePosFilesKeepsABackupAndRestartsThePos()
        {
            _site.OfferPackage(Package(NewVersion, NewVersion));
            Dictionary<string, string> before = Snapshot(_posDir);

            Assert.True(RunEllaDex(null), "EllaDex did not finish:\n" + Log());

            Assert.Equal("new lib", File.ReadAllText(Path.Combine(_posDir, "lib.dll")));
            Assert.Equal("new x", File.ReadAllText(Path.Combine(_posDir, "sub", "x.dll")));
            string backup = Assert.Single(Directory.GetDirectories(_root, "BravoVo_UpgradeBackUp_" + OldVersion + "_*"));
            Assert.Equal("old lib", File.ReadAllText(Path.Combine(backup, "lib.dll")));
            Assert.Equal(before[Path.Combine("sub", "x.dll")], Hash(Path.Combine(backup, "sub", "x.dll")));
            // the restarted POS is the new one; its data and settings were neither backed up nor replaced
            Assert.True(WaitFor(() => File.Exists(Path.Combine(_posDir, "started.txt"))), "POS not restarted");
            Assert.Equal(NewVersion, File.ReadAllText(Path.Combine(_posDir, "started.txt")));
            Assert.Equal(before["BravoVo.exe.config"], Hash(Path.Combine(_posDir, "BravoVo.exe.config")));
            Assert.False(Directory.Exists(Path.Combine(backup, "BravoVo_Data")));
        }

        [Fact]
        public void MissingOrRefusedPackage_LeavesThePosFolderAsItWas()
        {
            Dictionary<string, string> before = ProgramFiles();

            // no package on the server: nothing to upgrade
            _site.OfferPackage(null);
            RunEllaDex("客户端版本已经最新");
            Assert.Equal(before, ProgramFiles());

            // a package named for the new version that holds another version is refused
            _site.OfferPackage(Package(NewVersion, "V20.29.17.20221005"));
            RunEllaDex("下载的新版本与预期版本号不一致");
            Assert.Equal(before, ProgramFiles());
            Assert.Empty(Directory.GetDirectories(_root, "BravoVo_UpgradeBackUp_*"));
        }

        /// <summary>The POS folder without its data folder (the upgrade notes its settings there).</summary>
        private Dictionary<string, string> ProgramFiles()
        {
            return Snapshot(_posDir).Where(p => !p.Key.StartsWith("BravoVo_Data")).ToDictionary(p => p.Key, p => p.Value);
        }

        public void Dispose()
        {
            try { Directory.Delete(_root, true); } catch (IOException) { }
        }

        /// <summary>
        /// Runs EllaDex; with a log marker given, waits for it and then ends a run that stays open
        /// on its message box. True when EllaDex ended by itself.
        /// </summary>
        private bool RunEllaDex(string logMarker)
        {
            string exe = Path.Combine(_root, "Upgrade", "EllaDex.exe");
            using (Process p = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" \"{1}\"", exe, Path.Combine(_posDir, "BravoVo.exe"))) { UseShellExecute = false }))
            {
                if (logMarker == null) return p.WaitForExit(120000);
                bool seen = WaitFor(() => Log().Contains(logMarker) || p.HasExited);
                bool exited = p.WaitForExit(3000);
                if (!exited) p.Kill();
                p.WaitForExit(5000);
                Assert.True(seen, "log has no " + logMarker + ":\n" + Log());
                return exited;
            }
        }

        private string Log()
        {
            string dir = Path.Combine(_root, "Upgrade", "Log");
            return Directory.Exists(dir) ? string.Concat(Directory.GetFiles(dir).Select(File.ReadAllText)) : "";
        }

        /// <summary>The server's package: the POS exe of exeVersion, the changed lib and sub/x.dll.</summary>
        private string Package(string nameVersion, string exeVersion)
        {
            string dir = Path.Combine(_root, "pack");
            Directory.CreateDirectory(dir);
            string exe = Path.Combine(dir, "BravoVo.exe");
            BuildPos(exeVersion, exe);
            string zip = Path.Combine(dir, "KMShopOnLine_Setup_" + nameVersion + ".zip");
            using (ZipOutputStream zs = new ZipOutputStream(File.Create(zip)))
            {
                Add(zs, "BravoVo.exe", File.ReadAllBytes(exe));
                Add(zs, "lib.dll", System.Text.Encoding.UTF8.GetBytes("new lib"));
                Add(zs, "sub/x.dll", System.Text.Encoding.UTF8.GetBytes("new x"));
                // a bigger file, so the download takes several 100 KB chunks
                byte[] big = new byte[250000];
                new Random(1).NextBytes(big);
                Add(zs, "big.dll", big);
            }
            return zip;
        }

        private static void Add(ZipOutputStream zs, string name, byte[] data)
        {
            zs.PutNextEntry(new ZipEntry(name));
            zs.Write(data, 0, data.Length);
        }

        /// <summary>
        /// A stand-in POS exe: BravoVo.UpgradeService.AppVersion, a Main that notes its start, and a
        /// form whose base is in PosLib.dll beside it (the POS's own reference, not beside EllaDex).
        /// </summary>
        private static void BuildPos(string version, string path)
        {
            string code = @"
namespace BravoVo.UpgradeService { public class AppVersion { public string CurrentVersion { get { return """ + version + @"""; } } } }
namespace BravoVo { class SaleForm : PosLib.Form { } static class Program { static void Main() {
    System.IO.File.WriteAllText(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, ""started.txt""), new BravoVo.UpgradeService.AppVersion().CurrentVersion); } } }";
            string lib = Path.Combine(Path.GetDirectoryName(path), "PosLib.dll");
            using (CSharpCodeProvider provider = new CSharpCodeProvider())
            {
                CompilerResults r = provider.CompileAssemblyFromSource(new CompilerParameters { OutputAssembly = lib }, "namespace PosLib { public class Form { } }");
                Assert.False(r.Errors.HasErrors, string.Join("\n", r.Output.Cast<string>()));
                r = provider.CompileAssemblyFromSource(new CompilerParameters(new[] { lib }) { GenerateExecutable = true, OutputAssembly = path }, code);
                Assert.False(r.Errors.HasErrors, string.Join("\n", r.Output.Cast<string>()));
            }
        }

        private static Dictionary<string, string> Snapshot(string dir)
        {
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
                .ToDictionary(f => f.Substring(dir.Length + 1), Hash);
        }

        private static string Hash(string file)
        {
            using (SHA1 sha = SHA1.Create()) return BitConverter.ToString(sha.ComputeHash(File.ReadAllBytes(file)));
        }

        private static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 600; i++)
            {
                if (condition()) return true;
                Thread.Sleep(200);
            }
            return false;
        }
    }
}

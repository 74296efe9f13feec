using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Tools.Tests
{
    /// <summary>
    /// The store server site (011_MireLio's laid-out site folder, copied to a temporary folder)
    /// started by the IIS stand-in (stubs/WebHost) on 127.0.0.1; its UpgradePack folder holds the
    /// POS upgrade packages.
    /// </summary>
    public class UpgradeSite : IDisposable
    {
        public string Root { get; private set; }
        public string SiteDir { get; private set; }
        public string PackDir { get; private set; }
        public string UpgradeServiceUrl { get; private set; }
        private readonly Process _host;

        public UpgradeSite()
        {
            // tests/Tools.Tests/bin/<Configuration>/net48
            DirectoryInfo outDir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'));
            Configuration = outDir.Parent.Name;
            Root = outDir.Parent.Parent.Parent.Parent.Parent.FullName;
            string builtSite = Path.Combine(Root, "011_MireLio", "bin", Configuration, "net48", "site");
            string hostExe = Path.Combine(Root, "stubs", "WebHost", "bin", Configuration, "net48", "WebHost.exe");

            SiteDir = Path.Combine(Path.GetTempPath(), "UpgradeSite_" + Guid.NewGuid().ToString("N"));
            CopyDir(builtSite, SiteDir);
            PackDir = Path.Combine(SiteDir, "UpgradePack");
            Directory.CreateDirectory(PackDir);

            int port = RalneRelTests.FreePort();
            UpgradeServiceUrl = string.Format("http://127.0.0.1:{0}/MireLio.Hosting/WebPosUpgrade/WebPosUpgradeWCFService.svc", port);
            _host = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" \"{1}\" {2} MireLio.Hosting", hostExe, SiteDir, port))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            });
            ManualResetEvent started = new ManualResetEvent(false);
            string output = "";
            DataReceivedEventHandler read = (s, e) =>
            {
                if (e.Data == null) return;
                lock (started) output += e.Data + "\n";
                if (e.Data.StartsWith("WebHost:")) started.Set();
            };
            _host.OutputDataReceived += read;
            _host.ErrorDataReceived += read;
            _host.BeginOutputReadLine();
            _host.BeginErrorReadLine();
            if (!started.WaitOne(TimeSpan.FromSeconds(60)))
                throw new InvalidOperationException("WebHost did not start: " + output);
        }

        public string Configuration { get; private set; }

        /// <summary>Leaves only the given package (and nothing the server unpacked before) in UpgradePack.</summary>
        public void OfferPackage(string zipPath)
        {
            Directory.Delete(PackDir, true);
            Directory.CreateDirectory(PackDir);
            if (zipPath != null) File.Copy(zipPath, Path.Combine(PackDir, Path.GetFileName(zipPath)));
        }

        internal static void CopyDir(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string f in Directory.GetFiles(from))
                File.Copy(f, Path.Combine(to, Path.GetFileName(f)), true);
            foreach (string d in Directory.GetDirectories(from))
                CopyDir(d, Path.Combine(to, Path.GetFileName(d)));
        }

        public void Dispose()
        {
            try
            {
                if (!_host.HasExited) _host.Kill();
                _host.WaitForExit(5000);
            }
            catch (InvalidOperationException) { }
            try { Directory.Delete(SiteDir, true); } catch (IOException) { }
        }
    }
}

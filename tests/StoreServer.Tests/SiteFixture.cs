using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;

namespace StoreServer.Tests
{
    /// <summary>
    /// The store server site (MireLio's laid-out site folder, copied to a temporary folder)
    /// started by the IIS stand-in (stubs/WebHost) on 127.0.0.1.
    /// </summary>
    public class SiteFixture : IDisposable
    {
        public string Root { get; private set; }
        public string Configuration { get; private set; }
        public string SiteDir { get; private set; }
        public string BaseUrl { get; private set; }
        private readonly Process _host;

        public SiteFixture() : this(null) { }

        /// <param name="prepare">changes the copied site folder (its Web.config) before the host starts</param>
        protected SiteFixture(Action<string> prepare)
        {
            // tests/StoreServer.Tests/bin/<Configuration>/net48
            DirectoryInfo outDir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'));
            Configuration = outDir.Parent.Name;
            Root = outDir.Parent.Parent.Parent.Parent.Parent.FullName;
            string builtSite = Path.Combine(Root, "MireLio", "bin", Configuration, "net48", "site");
            string hostExe = Path.Combine(Root, "stubs", "WebHost", "bin", Configuration, "net48", "WebHost.exe");

            SiteDir = Path.Combine(Path.GetTempPath(), "StoreServerSite_" + Guid.NewGuid().ToString("N"));
            CopyDir(builtSite, SiteDir);
            Directory.CreateDirectory(Path.Combine(SiteDir, "UpgradePack"));
            if (prepare != null) prepare(SiteDir);

            int port = FreePort();
            BaseUrl = string.Format("http://127.0.0.1:{0}/MireLio.Hosting", port);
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
            {
                Dispose();
                throw new InvalidOperationException("WebHost did not start: " + output);
            }
        }

        public T Channel<T>(string svcPath)
        {
            BasicHttpBinding binding = new BasicHttpBinding
            {
                MaxReceivedMessageSize = int.MaxValue,
                SendTimeout = TimeSpan.FromSeconds(120)
            };
            binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            ChannelFactory<T> factory = new ChannelFactory<T>(binding, new EndpointAddress(BaseUrl + "/" + svcPath));
            return factory.CreateChannel();
        }

        public string ReadLog()
        {
            string text = "";
            foreach (string f in Directory.GetFiles(Path.Combine(SiteDir, "Log")))
                text += File.ReadAllText(f);
            return text;
        }

        internal static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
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

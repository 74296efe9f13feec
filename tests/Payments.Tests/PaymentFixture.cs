using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using talmenex;
using talmenex.Km_UnionPayAll;

namespace Payments.Tests
{
    /// <summary>
    /// A fresh run folder with kmjxc.ini, the shared Km_UnionPayFun the POS keeps in
    /// Km_UnionCommon, and an HTTP listener on 127.0.0.1 standing in for a payment platform.
    /// </summary>
    public sealed class PaymentRun : IDisposable
    {
        public readonly string Dir;
        public readonly string IniPath;
        public readonly string Url;
        private readonly HttpListener _listener;
        private readonly string _oldDir;
        private string _providerIni;
        public string LastBody;
        public string LastPath;
        public Func<string, string> Answer = body => "{}";

        public PaymentRun(string iniText)
        {
            _oldDir = Environment.CurrentDirectory;
            Dir = Path.Combine(Path.GetTempPath(), "pay_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            IniPath = Path.Combine(Dir, "kmjxc.ini");
            int port = FreePort();
            Url = "http://127.0.0.1:" + port;
            File.WriteAllText(IniPath, iniText.Replace("{url}", Url), Encoding.UTF8);
            Environment.CurrentDirectory = Dir;
            Km_UnionPayFactory.unionpay = null;
            Km_UnionPayFactory.dcpay = null;
            Km_UnionCommon.km_payfun = new Km_UnionPayFun();

            _listener = new HttpListener();
            _listener.Prefixes.Add(Url + "/");
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = _listener.GetContext(); } catch { return; }
                using (StreamReader r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                {
                    LastBody = r.ReadToEnd();
                }
                LastPath = ctx.Request.Url.AbsolutePath;
                string text = Answer(LastBody);
                if (text == null)
                {
                    // null stands for a failed request: the platform answers 500.
                    ctx.Response.StatusCode = 500;
                    ctx.Response.Close();
                    continue;
                }
                byte[] answer = Encoding.UTF8.GetBytes(text);
                ctx.Response.ContentType = "application/json";
                ctx.Response.ContentLength64 = answer.Length;
                ctx.Response.OutputStream.Write(answer, 0, answer.Length);
                ctx.Response.Close();
            }
        }

        /// <summary>
        /// Writes the settings of a provider that reads CurrentDirectory + "\\kmjxc.ini" (under Mono a
        /// file of that name beside the run folder); Dispose removes it.
        /// </summary>
        public void WriteProviderIni(string text)
        {
            _providerIni = Dir + "\\kmjxc.ini";
            File.WriteAllText(_providerIni, text, Encoding.UTF8);
        }

        private static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public void Dispose()
        {
            try { _listener.Stop(); } catch { }
            Km_UnionPayFactory.unionpay = null;
            Environment.CurrentDirectory = _oldDir;
            if (_providerIni != null)
                File.Delete(_providerIni);
        }
    }
}

// Stand-in for IIS (which can't be had here; Debian's xsp4 does not start under Mono 6.8):
// a small console host that serves one ASP.NET site folder on 127.0.0.1.
//   mono WebHost.exe <siteFolder> <port> [virtualDir]
// It creates the ASP.NET application domain with ApplicationHost.CreateApplicationHost, takes
// requests with HttpListener and hands each one to HttpRuntime through a SimpleWorkerRequest.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Web.Hosting;

namespace WebHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: WebHost.exe <siteFolder> <port> [virtualDir]");
                return 2;
            }
            string siteDir = Path.GetFullPath(args[0]);
            int port = int.Parse(args[1]);
            string vdir = args.Length > 2 ? "/" + args[2].Trim('/') : "/";

            // The host type must be loadable from the site's bin folder.
            string binDir = Path.Combine(siteDir, "bin");
            Directory.CreateDirectory(binDir);
            string self = typeof(Program).Assembly.Location;
            File.Copy(self, Path.Combine(binDir, Path.GetFileName(self)), true);
            // Relative folders in the site's settings resolve inside the site.
            Environment.CurrentDirectory = siteDir;

            SiteHost host = (SiteHost)ApplicationHost.CreateApplicationHost(typeof(SiteHost), vdir, siteDir);

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            listener.Start();
            Console.WriteLine("WebHost: {0} on http://127.0.0.1:{1}{2}", siteDir, port, vdir);
            Console.Out.Flush();
            while (listener.IsListening)
            {
                HttpListenerContext ctx = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Serve(host, ctx, siteDir, vdir));
            }
            return 0;
        }

        /// <summary>IIS maps a URL to the site's folders and files ignoring case (the POS lowercases its server address).</summary>
        private static string IisPath(string siteDir, string vdir, string path)
        {
            string root = vdir.TrimEnd('/');
            if (!(path + "/").StartsWith(root + "/", StringComparison.OrdinalIgnoreCase)) return path;
            string dir = siteDir;
            foreach (string part in path.Substring(root.Length).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string name = Uri.UnescapeDataString(part);
                string found = Directory.Exists(dir) ? Array.Find(Directory.GetFileSystemEntries(dir), e => Path.GetFileName(e).Equals(name, StringComparison.OrdinalIgnoreCase)) : null;
                root += "/" + (found == null ? part : Uri.EscapeDataString(Path.GetFileName(found)));
                dir = found ?? Path.Combine(dir, name);
            }
            return path.EndsWith("/") ? root + "/" : root;
        }

        private static void Serve(SiteHost host, HttpListenerContext ctx, string siteDir, string vdir)
        {
            HttpListenerRequest req = ctx.Request;
            HttpListenerResponse resp = ctx.Response;
            try
            {
                byte[] body;
                using (MemoryStream ms = new MemoryStream())
                {
                    req.InputStream.CopyTo(ms);
                    body = ms.ToArray();
                }
                List<string> headers = new List<string>();
                foreach (string name in req.Headers.AllKeys)
                {
                    headers.Add(name);
                    headers.Add(req.Headers[name]);
                }
                string query = req.Url.Query.Length > 0 ? req.Url.Query.Substring(1) : "";
                SiteResponse r = host.Process(req.HttpMethod, IisPath(siteDir, vdir, req.Url.AbsolutePath), query, headers.ToArray(), body, req.LocalEndPoint.Port);

                resp.StatusCode = r.Status;
                if (!string.IsNullOrEmpty(r.StatusText)) resp.StatusDescription = r.StatusText;
                for (int i = 0; i + 1 < r.Headers.Length; i += 2)
                {
                    string name = r.Headers[i];
                    if (name.Equals("Content-Length", StringComparison.OrdinalIgnoreCase)
                        || name.Equals("Transfer-Encoding", StringComparison.OrdinalIgnoreCase)
                        || name.Equals("Connection", StringComparison.OrdinalIgnoreCase)
                        || name.Equals("Keep-Alive", StringComparison.OrdinalIgnoreCase))
                        continue;
                    if (name.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) { resp.ContentType = r.Headers[i + 1]; continue; }
                    try { resp.AddHeader(name, r.Headers[i + 1]); } catch (ArgumentException) { }
                }
                resp.ContentLength64 = r.Body.Length;
                resp.OutputStream.Write(r.Body, 0, r.Body.Length);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("WebHost: " + ex);
                try { resp.StatusCode = 500; } catch (InvalidOperationException) { }
            }
            finally
            {
                try { resp.Close(); } catch (Exception) { }
            }
        }
    }

    [Serializable]
    public class SiteResponse
    {
        public int Status = 200;
        public string StatusText;
        public string[] Headers;
        public byte[] Body;
    }

    /// <summary>
    /// Lives in the ASP.NET application domain and runs each request through HttpRuntime.
    /// </summary>
    public class SiteHost : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public SiteResponse Process(string verb, string path, string query, string[] headers, byte[] body, int localPort)
        {
            Request wr = new Request(verb, path, query, headers, body, localPort);
            System.Web.HttpRuntime.ProcessRequest(wr);
            wr.Done.WaitOne();
            return wr.Result();
        }
    }
}

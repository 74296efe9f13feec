using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CybeLix;
using Newtonsoft.Json.Linq;

namespace PosScreens.Tests
{
    /// <summary>A head-office stand-in on 127.0.0.1 (ClientGlobal.BaseAddress points at it): answers each path with
    /// <c>answer(path)</c> in the /posapi envelope {Code:10, Message:"", Data}, keeping the requests (path, body); Dispose stops it.</summary>
    internal sealed class HeadOffice : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        public readonly List<KeyValuePair<string, string>> Requests = new List<KeyValuePair<string, string>>();

        public HeadOffice(JToken data) : this(path => data) { }

        public HeadOffice(Func<string, JToken> answer)
        {
            int port = FreePort();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = listener.GetContext(); } catch { return; }
                    string path = ctx.Request.Url.AbsolutePath;
                    string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    lock (Requests) Requests.Add(new KeyValuePair<string, string>(path, body));
                    byte[] reply = Encoding.UTF8.GetBytes(new JObject { ["Code"] = 10, ["Message"] = "", ["Data"] = answer(path) }.ToString());
                    ctx.Response.ContentType = "application/json; charset=utf-8";
                    ctx.Response.OutputStream.Write(reply, 0, reply.Length);
                    ctx.Response.OutputStream.Close();
                }
            }) { IsBackground = true }.Start();
            ClientGlobal.BaseAddress = "http://127.0.0.1:" + port;
        }

        public void Dispose()
        {
            listener.Stop();
        }

        internal static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }
    }
}

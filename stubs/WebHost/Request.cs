// Part of the IIS stand-in (see Program.cs): one request as HttpRuntime sees it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace WebHost
{
    public class Request : SimpleWorkerRequest
    {
        private readonly string _verb, _path, _query, _filePath, _pathInfo;
        private readonly int _localPort;
        private readonly byte[] _body;
        private readonly string[] _known = new string[RequestHeaderMaximum];
        private readonly List<string[]> _unknown = new List<string[]>();

        private readonly MemoryStream _out = new MemoryStream();
        private readonly List<string> _respHeaders = new List<string>();
        private int _status = 200;
        private string _statusText = "OK";
        public readonly ManualResetEvent Done = new ManualResetEvent(false);

        public Request(string verb, string path, string query, string[] headers, byte[] body, int localPort)
            : base("", query, TextWriter.Null)
        {
            _verb = verb;
            _path = path;
            _query = query;
            _body = body;
            _localPort = localPort;
            for (int i = 0; i + 1 < headers.Length; i += 2)
            {
                int index = GetKnownRequestHeaderIndex(headers[i]);
                if (index >= 0) _known[index] = headers[i + 1];
                else _unknown.Add(new[] { headers[i], headers[i + 1] });
            }
            SplitPath(path, out _filePath, out _pathInfo);
        }

        /// <summary>
        /// The file part ends at the first segment that names an existing file of the site
        /// (x.svc in /a/x.svc/op); what follows it is the path info.
        /// </summary>
        private static void SplitPath(string path, out string filePath, out string pathInfo)
        {
            string appVirtual = HttpRuntime.AppDomainAppVirtualPath.TrimEnd('/');
            string physical = HttpRuntime.AppDomainAppPath;
            string rel = path.Length >= appVirtual.Length ? path.Substring(appVirtual.Length) : path;
            string[] parts = rel.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            string current = physical;
            for (int i = 0; i < parts.Length; i++)
            {
                current = Path.Combine(current, Uri.UnescapeDataString(parts[i]));
                if (File.Exists(current))
                {
                    filePath = appVirtual + "/" + string.Join("/", parts, 0, i + 1);
                    pathInfo = i + 1 < parts.Length ? "/" + string.Join("/", parts, i + 1, parts.Length - i - 1) : "";
                    return;
                }
            }
            filePath = path;
            pathInfo = "";
        }

        public override string GetUriPath() { return _path; }
        public override string GetFilePath() { return _filePath; }
        public override string GetPathInfo() { return _pathInfo; }
        public override string GetRawUrl() { return string.IsNullOrEmpty(_query) ? _path : _path + "?" + _query; }
        public override string GetQueryString() { return _query; }
        public override string GetHttpVerbName() { return _verb; }
        public override int GetLocalPort() { return _localPort; }

        public override string GetKnownRequestHeader(int index) { return _known[index]; }

        public override string GetUnknownRequestHeader(string name)
        {
            foreach (string[] h in _unknown)
                if (string.Equals(h[0], name, StringComparison.OrdinalIgnoreCase)) return h[1];
            return null;
        }

        public override string[][] GetUnknownRequestHeaders() { return _unknown.ToArray(); }

        public override byte[] GetPreloadedEntityBody() { return _body; }
        public override int GetPreloadedEntityBodyLength() { return _body.Length; }
        public override int GetTotalEntityBodyLength() { return _body.Length; }
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }
        public override int ReadEntityBody(byte[] buffer, int size) { return 0; }
        public override int ReadEntityBody(byte[] buffer, int offset, int size) { return 0; }

        public override void SendStatus(int statusCode, string statusDescription)
        {
            _status = statusCode;
            _statusText = statusDescription;
        }

        public override void SendKnownResponseHeader(int index, string value)
        {
            _respHeaders.Add(GetKnownResponseHeaderName(index));
            _respHeaders.Add(value);
        }

        public override void SendUnknownResponseHeader(string name, string value)
        {
            _respHeaders.Add(name);
            _respHeaders.Add(value);
        }

        public override void SendResponseFromMemory(byte[] data, int length) { _out.Write(data, 0, length); }

        public override void FlushResponse(bool finalFlush) { }

        public override void EndOfRequest() { Done.Set(); }

        public SiteResponse Result()
        {
            return new SiteResponse { Status = _status, StatusText = _statusText, Headers = _respHeaders.ToArray(), Body = _out.ToArray() };
        }
    }
}

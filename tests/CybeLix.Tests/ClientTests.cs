using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using CybeLix;
using Xunit;

namespace CybeLix.Tests
{
    /// <summary>
    /// ClientGlobal is static, so every test that points it somewhere runs in this one collection.
    /// </summary>
    [CollectionDefinition("posapi", DisableParallelization = true)]
    public class PosApiCollection { }

    internal static class Net
    {
        public static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public static string Md5Upper(string s)
        {
            using (var md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(s)).Select(b => b.ToString("X2")));
            }
        }
    }

    /// <summary>
    /// CybeLix against a bare HttpListener: what it signs and how it reads the reply envelope.
    /// </summary>
    [Collection("posapi")]
    public class SignAndEnvelopeTests
    {
        /// <summary>
        /// Serves one request with the given body and hands back the raw URL the client sent.
        /// </summary>
        private static string Exchange(string reply, Action call)
        {
            int port = Net.FreePort();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            string raw = null;
            var t = new Thread(() =>
            {
                var ctx = listener.GetContext();
                raw = ctx.Request.RawUrl;
                byte[] b = Encoding.UTF8.GetBytes(reply);
                ctx.Response.ContentType = "application/json";
                ctx.Response.OutputStream.Write(b, 0, b.Length);
                ctx.Response.OutputStream.Close();
            });
            t.Start();
            ClientGlobal.BaseAddress = "http://127.0.0.1:" + port;
            try
            {
                call();
            }
            finally
            {
                t.Join(5000);
                listener.Close();
            }
            return raw;
        }

        [Fact]
        public void Get_IsSignedOverSortedLowercasedPairs_AndSuccessReturnsData()
        {
            string result = null;
            string raw = Exchange("{\"Code\":10,\"Message\":\"\",\"Data\":\"07\"}",
                () => result = new BranchClient().SearchPos("0101", "AA11"));

            Assert.Equal("07", result);
            Assert.StartsWith("/posapi/Branch/SearchPos?branchId=0101&loginIp=AA11&sign=", raw);
            string sign = raw.Substring(raw.IndexOf("sign=") + 5);
            Assert.Equal(Net.Md5Upper("branchid=0101&loginip=AA11"), sign);
        }

        [Fact]
        public void Sign_DropsPiecesWithoutEquals_KeepsFirstDuplicate_AndEmptyIsEmpty()
        {
            Assert.Equal(Net.Md5Upper("a=1&b=x=y"), SignHelper.Sign("b=x=y&flag&A=1&a=2"));
            Assert.Equal("", SignHelper.Sign(""));
        }

        [Fact]
        public void ErrorCodes_BecomeTheirExceptionTypes()
        {
            var sign = Assert.Throws<SignException>(() =>
                Exchange("{\"Code\":30,\"Message\":\"签名错误\",\"Data\":null}", () => new SysClient().GetCustId()));
            Assert.Equal("签名错误", sign.Message);

            var other = Assert.Throws<YsException>(() =>
                Exchange("{\"Code\":77,\"Message\":\"会员不存在\",\"Data\":null}", () => new UtilClient().GetVersionNumber()));
            Assert.Equal(77, other.Code);
        }
    }
}

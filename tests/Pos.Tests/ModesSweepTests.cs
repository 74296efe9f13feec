using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using BravoVo.App_Code;
using CybeLix;
using MiraRen;
using Xunit;

namespace Pos.Tests
{
    /// <summary>The sale screen's modes, and what it reports of them to the head office (Branch/UploadPosOpertion).</summary>
    [Collection("pos")]
    public class ModesSweepTests : SQLiteHelper
    {
        [Fact]
        public void LeavingReturnMode_IsReportedAsLeavingReturnMode()
        {
            // the head office: keeps the bodies posted to it
            var bodies = new List<string>();
            var listener = new HttpListener();
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = listener.GetContext(); } catch { return; }
                    lock (bodies) bodies.Add(new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd());
                    byte[] reply = Encoding.UTF8.GetBytes("{\"Code\":10,\"Message\":\"\",\"Data\":1}");
                    ctx.Response.OutputStream.Write(reply, 0, reply.Length);
                    ctx.Response.OutputStream.Close();
                }
            }) { IsBackground = true }.Start();
            ClientGlobal.BaseAddress = "http://127.0.0.1:" + port;
            // the network check's answer, kept 30 seconds (the test's config names no server for it to ask)
            NetworkTool net = NetworkTool.Instance();
            typeof(NetworkTool).GetProperty("InternetCode").GetSetMethod(true).Invoke(net, new object[] { "1" });
            typeof(NetworkTool).GetField("checkTime", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(net, DateTime.Now);
            // returns not tied to a receipt: the mode is entered with no receipt dialog
            CreateConnectionString_Base();
            ExecuteNonQuery_Base("insert or replace into SysSetting(Id,Name,Value) values('Retail_ReturnItem_ByRetailId','按单退货','0')");
            try
            {
                SaleScreenTests.OnScreen(page =>
                {
                    page.leftList1.ItemListPanel.Controls.Clear();
                    SaleScreenTests.Answering("确定", SaleScreenTests.Server(page).RetailReturn);
                    Assert.Equal("退货", BravoVo.TempRetail.Sellwaystr);
                    SaleScreenTests.Answering("确定", SaleScreenTests.Server(page).RetailReturn);
                });
                lock (bodies)
                {
                    Assert.Contains("\"OpertionContent\":\"进入退货模式\"", bodies[0]);
                    Assert.Contains("\"OpertionContent\":\"退出退货模式\"", bodies[1]);
                }
            }
            finally
            {
                typeof(NetworkTool).GetProperty("InternetCode").GetSetMethod(true).Invoke(net, new object[] { "-1" });
                ExecuteNonQuery_Base("delete from SysSetting where Id='Retail_ReturnItem_ByRetailId'");
                listener.Stop();
            }
        }
    }
}

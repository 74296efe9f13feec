using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using BravoVo.MenuSetting;
using BravoVo.SheetInfo;
using BravoVo.UserControls;
using CybeLix;
using JalnoVo;
using Newtonsoft.Json.Linq;
using PelroTor;
using Xunit;

namespace PosScreens.Tests
{
    /// <summary>Sheet screens: the checks before saving and the request a save sends.</summary>
    [Collection("pos")]
    public class SheetTests
    {
        /// <summary>Loss/use sheet (报损) with its save exposed, as the screen's 保存审核 button calls it.</summary>
        private class StockAdjustScreen : Sheet_StockAdjustInfo
        {
            public bool Save() { return SaveAndApprove(); }
        }

        [Fact]
        public void SheetWithNoItems_IsRefusedWithTheProgramsMessage()
        {
            MainMenuForm.isInternet = true;
            SheetAgent.ItemListAll.Clear();
            MessageBoxWin.IsAutos = true;

            Assert.False(SheetAgent.Validation());
            Assert.Equal("没有商品信息", MessageBoxWin.LastText);
        }

        [Fact]
        public void LineWithoutQuantity_IsRefusedNamingItsBarcode()
        {
            MainMenuForm.isInternet = true;
            SheetAgent.sheetType = "OO";
            SheetAgent.ItemListAll.Clear();
            SheetAgent.ItemListAll.Add(new SheetDetailItem { ItemId = "100001", ItemBarcode = "6900000000017", InputNum = "" });
            MessageBoxWin.IsAutos = true;

            Assert.False(SheetAgent.Validation());
            Assert.Contains("条码为[6900000000017]的商品数量为空", MessageBoxWin.LastText);
            SheetAgent.ItemListAll.Clear();
        }

        [Fact]
        public void StockAdjustSave_SendsTheSheetWithANewNumberAndItsLines()
        {
            var requests = new List<KeyValuePair<string, string>>();
            int port = FreePort();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            var thread = new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = listener.GetContext(); } catch { return; }
                    string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    lock (requests) requests.Add(new KeyValuePair<string, string>(ctx.Request.Url.AbsolutePath, body));
                    object data = ctx.Request.Url.AbsolutePath.EndsWith("/GetSheetNo") ? (object)"OO010100001" : true;
                    byte[] answer = Encoding.UTF8.GetBytes(new JObject { ["Code"] = 10, ["Message"] = "", ["Data"] = JToken.FromObject(data) }.ToString());
                    ctx.Response.ContentType = "application/json; charset=utf-8";
                    ctx.Response.OutputStream.Write(answer, 0, answer.Length);
                    ctx.Response.OutputStream.Close();
                }
            });
            thread.IsBackground = true;
            thread.Start();
            try
            {
                ClientGlobal.BaseAddress = "http://127.0.0.1:" + port;
                User.posBranchId = "0101";
                User.posBranchName = "一号门店";
                User.oper = new Operator { Id = "1001", BranchId = "0101" };
                SheetAgent.SheetId = "";
                SheetAgent.ItemListAll.Clear();
                SheetAgent.ItemListAll.Add(new SheetDetailItem { ItemId = "100001", ItemBarcode = "6900000000017", InputNum = "3" });
                MessageBoxWin.IsAutos = true;

                using (var screen = new StockAdjustScreen())
                {
                    Assert.True(screen.Save());
                }

                Assert.Equal("/posapi/Sheet/GetSheetNo", requests[0].Key);
                Assert.Equal("/posapi/Sheet/SaveAndApproveStockAdjust", requests[1].Key);
                JObject sent = JObject.Parse(requests[1].Value);
                Assert.Equal("OO010100001", (string)sent["StockAdjust"]["Id"]);
                Assert.Equal("OO", (string)sent["StockAdjust"]["Type"]);
                Assert.Equal("-1", (string)sent["StockAdjust"]["IOFlag"]);
                Assert.Equal("0101", (string)sent["StockAdjust"]["BranchId"]);
                Assert.Equal("1001", (string)sent["StockAdjust"]["OperId"]);
                Assert.True((bool)sent["IsApprove"]);
                JToken line = Assert.Single(sent["SheetDetailList"]);
                Assert.Equal("100001", (string)line["ItemId"]);
                Assert.Equal(3.0, (double)line["ItemQty"]);
                Assert.Equal("保存审核成功", MessageBoxWin.LastText);
            }
            finally
            {
                listener.Stop();
                SheetAgent.ItemListAll.Clear();
            }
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

using System;
using System.Data;
using System.IO;
using System.Threading;
using BravoVo.Setting;
using BravoVo.App_Code;
using BravoVo.MenuSetting;
using CybeLix;
using DorraVik;
using JalnoVo;
using MiraRen;
using PelroTor;
using PosApi;
using PriroVex.Service;
using Xunit;

namespace PosScreens.Tests
{
    /// <summary>
    /// PriroVex's SyncEngine pulling a master-data list from the /posapi stand-in (stubs/PosApi)
    /// into the Base database, as the "指定同步" run of the sale screen does.
    /// </summary>
    [Collection("pos")]
    public class SyncTests : SQLiteHelper, IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "posscreens-" + Guid.NewGuid().ToString("N"));
        private PosApiServer _server;

        public void Dispose()
        {
            if (_server != null) _server.Stop();
            if (Directory.Exists(_dir)) Directory.Delete(_dir, true);
        }

        private static DataTable Base(string sql)
        {
            CreateConnectionString_Base();
            return ExecuteDataTable_Base(sql);
        }

        /// <summary>The /posapi stand-in seeded with <paramref name="seedJson"/> on <paramref name="port"/>, the POS pointed at it and online.</summary>
        private void Start(string seedJson, int port)
        {
            Directory.CreateDirectory(_dir);
            string seed = Path.Combine(_dir, "seed.json");
            File.WriteAllText(seed, seedJson);
            _server = new PosApiServer(new Seed(seed), new Store(Path.Combine(_dir, "store.json")), "", "");
            _server.Start("http://127.0.0.1:" + port + "/");
            ClientGlobal.BaseAddress = "http://127.0.0.1:" + port;
            MainMenuForm.isInternet = true;
            User.posBranchId = "0101";
            User.Retail_OpenYs = false;
        }

        /// <summary>The targeted sync named <paramref name="content"/> from the /posapi stand-in seeded with <paramref name="seedJson"/>.</summary>
        private void Sync(string seedJson, string content)
        {
            Start(seedJson, HeadOffice.FreePort());
            new SyncEngine(null, true, false, 4, content).SetServiceReady();
        }

        [Fact]
        public void DownloadedList_IsWrittenLocally_AndTheHighestFlowIdIsKept()
        {
            Sync("{\"Tables\":{\"OverAlllimit\":["
                + "{\"FlowId\":4,\"BranchId\":\"0101\",\"SheetId\":\"PX0001\",\"ItemId\":\"100001\",\"Barcode\":\"6900000000017\",\"OverAlllimitQty\":5,\"ActualQty\":1,\"Func\":\"A\"},"
                + "{\"FlowId\":9,\"BranchId\":\"0101\",\"SheetId\":\"PX0001\",\"ItemId\":\"100002\",\"Barcode\":\"6900000000024\",\"OverAlllimitQty\":2,\"ActualQty\":0,\"Func\":\"A\"}]}}", "GetOverAlllimit");

            DataTable rows = Base("select ItemId, OverAlllimitQty from OverAlllimit order by ItemId");
            Assert.Equal(2, rows.Rows.Count);
            Assert.Equal("100001", rows.Rows[0]["ItemId"].ToString());
            Assert.Equal(5.0, Convert.ToDouble(rows.Rows[0]["OverAlllimitQty"]));
            Assert.Equal("100002", rows.Rows[1]["ItemId"].ToString());
            Assert.Equal(9L, Convert.ToInt64(Base("select maxFlowId from ts_t_transtype_info where funname='OverAlllimitEntity'").Rows[0][0]));
        }

        [Fact]
        public void ItemSync_OnTheShippedDatabase_BringsTheHeadOfficesItems()
        {
            Sync("{\"Tables\":{\"Item\":[{\"FlowId\":7,\"Id\":\"260001\",\"Name\":\"同步商品\",\"Barcode\":\"6926000000017\",\"ItemClsId\":\"01\",\"UnitId\":\"U1\",\"RetailPrice\":3.5,\"Func\":\"A\"}]}}", "GetItem");

            Assert.Equal("同步商品", Base("select Name from Item where Id='260001'").Rows[0][0].ToString());
            Assert.Equal(7L, Convert.ToInt64(Base("select maxFlowId from ts_t_transtype_info where funname='ItemEntity'").Rows[0][0]));
        }

        [Fact]
        public void AutoSync_BringsAnItemTheHeadOfficeGotAfterTheLogIn()
        {
            // a flow id above the POS's item marker; the server the POS is set to (IShopWCFService in the config), whose status page NetworkTool checks
            int flowId = Math.Max(1, Convert.ToInt32(Base("select maxFlowId from ts_t_transtype_info where funname='ItemEntity'").Rows[0][0]) + 1);
            Start("{\"Tables\":{\"Item\":[{\"FlowId\":" + flowId + ",\"Id\":\"260002\",\"Name\":\"自动同步商品\",\"Barcode\":\"6926000000024\",\"ItemClsId\":\"01\",\"UnitId\":\"U1\",\"RetailPrice\":4.5,\"Func\":\"A\"}]}}",
                new Uri(ConfigUtil.GetClickNodeAttr("IShopWCFService")).Port);
            for (int i = 0; i < 40 && !NetworkTool.Instance().Internet; i++) Thread.Sleep(1000);

            MainMenuForm.AutoSync();

            Assert.Equal("自动同步商品", Base("select Name from Item where Id='260002'").Rows[0][0].ToString());
        }

        [Fact]
        public void NetworkCheck_WithTheServerUp_LetsTheScreensThatNeedTheServerSave()
        {
            Start("{}", new Uri(ConfigUtil.GetClickNodeAttr("IShopWCFService")).Port);
            MainMenuForm.isInternetOld = false;
            for (int i = 0; i < 40 && !NetworkTool.Instance().Internet; i++) Thread.Sleep(1000);

            MainMenuForm.CheckNetwork();

            Assert.True(MainMenuForm.isInternetOld);
        }

        [Fact]
        public void Sync_DownloadsTheHeadOfficesBulletins_AndKeepsTheHighestFlowId()
        {
            Start("{\"Tables\":{\"BulletinContent\":[{\"FlowId\":5,\"Ttitle\":\"盘点通知\",\"Content\":\"<p>周日盘点</p>\",\"Oper\":\"0001\",\"OperDate\":\"2026-01-02 08:00:00\",\"ExpiryDate\":\"2099-12-31\",\"BranchFlag\":\"0\"}]}}",
                HeadOffice.FreePort());

            new SyncEngine(null, false, false, 3).SetServiceReady();

            BulletinContent bulletin = Assert.Single(new BulletinContentBLL().LoadAll());
            Assert.Equal("盘点通知", bulletin.Ttitle);
            Assert.Equal("<p>周日盘点</p>", bulletin.Content);
            Assert.Equal(5, new BulletinContentBLL().GetBulletinContentMaxFlowId());
        }
    }
}

using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using BravoVo.Setting;
using BravoVo.App_Code;
using BravoVo.MenuSetting;
using CybeLix;
using DorraVik;
using JalnoVo;
using MiraRen;
using Newtonsoft.Json.Linq;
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
            // LoginSync's static instance points the client at the configured server when it is first made
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BravoVo.LoginSync).TypeHandle);
            ClientGlobal.BaseAddress = "http://127.0.0.1:" + port;
            MainMenuForm.isInternet = true;
            User.posBranchId = "0101";
            User.Retail_OpenYs = false;
        }

        /// <summary>The sync <paramref name="key"/> (targeted at <paramref name="content"/>) from the /posapi stand-in seeded with <paramref name="seedJson"/>.</summary>
        private void Sync(string seedJson, string content, int key = 4)
        {
            Start(seedJson, HeadOffice.FreePort());
            new SyncEngine(null, true, false, key, content).SetServiceReady();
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

        [Fact]
        public void LogoSync_KeepsItsMarker()
        {
            Sync("{\"Tables\":{\"LogoPic\":[{\"FlowId\":3,\"LogoPicture\":\"iVBORw0KGgo=\",\"Memo\":\"门店标志\",\"Func\":\"A\"}]}}", "", 3);

            Assert.Equal(3L, Convert.ToInt64(Base("select maxFlowId from ts_t_transtype_info where funname='LogoPic'").Rows[0][0]));
        }

        [Fact]
        public void ManualSync_RefreshesTheSaleScreensItemCache()
        {
            int flowId = Convert.ToInt32(Base("select ifnull(maxFlowId,0) from ts_t_transtype_info where funname='ItemEntity'").Rows[0][0]) + 1;
            // the server the POS is set to (IShopWCFService in the config), whose status page NetworkTool checks
            Start("{\"Tables\":{\"Unit\":[{\"FlowId\":1,\"UnitId\":\"U9\",\"Name\":\"瓶\",\"Func\":\"A\"}],\"Item\":[{\"FlowId\":" + flowId
                + ",\"Id\":\"260010\",\"Name\":\"调价商品\",\"Barcode\":\"6926000000109\",\"ItemClsId\":\"01\",\"UnitId\":\"U9\",\"RetailPrice\":6.5,\"Func\":\"A\"}]}}",
                new Uri(ConfigUtil.GetClickNodeAttr("IShopWCFService")).Port);
            ClientGlobal.BaseAddress = ConfigUtil.GetApiBaseAddress();
            for (int i = 0; i < 40 && !NetworkTool.Instance().Internet; i++) Thread.Sleep(1000);
            CacheInfo.ItemList = new System.Collections.Generic.List<Item>();
            // PriroVex's connection is made beside Application.StartupPath, which in a test is the test host's folder
            typeof(PriroVex.ConnectionManager).GetField("Con", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .SetValue(null, new System.Data.SQLite.SQLiteConnection("Data Source=\"" + Path.Combine(Path.GetDirectoryName(typeof(SQLiteHelper).Assembly.Location), "TestData/BravoVo_Data_Base") + "\""));

            // the full sync replaces the shipped hot-key rows with the stand-in's (none here); other tests use them
            ExecuteNonQuery_Base("drop table if exists KeptHotKeys; create table KeptHotKeys as select * from SysHotKeyConfig");
            using (var form = new BravoVo.Trans.TransHome())
            {
                form.Show();
                form.Controls.OfType<System.Windows.Forms.Button>().First(b => b.Text == "开始同步").PerformClick();
                for (int i = 0; i < 300 && form.Controls.OfType<System.Windows.Forms.Label>().First().Text != "同步完成。"; i++)
                {
                    System.Windows.Forms.Application.DoEvents();
                    Thread.Sleep(100);
                }
            }

            ExecuteNonQuery_Base("delete from SysHotKeyConfig; insert into SysHotKeyConfig select * from KeptHotKeys; drop table KeptHotKeys");
            Assert.Equal(6.5, CacheInfo.ItemList.Single(t => t.Id == "260010").RetailPrice);
        }

        [Fact]
        public void UnsentSale_IsUploadedAtTheNextSync_WithItsPaymentsOrderId()
        {
            CreateConnectionString_Sale();
            ExecuteNonQuery_Sale("delete from Retail; delete from RetailPay; delete from RetailEntry");
            // a sale paid by a scanned payment, saved while the head office was down (TransFlag 0)
            ExecuteNonQuery_Sale("insert into Retail(Id,Type,BranchId,SellWay,Amount,SheetIntegralAmt,EarnedReward,BusinessDate,OperId,OperDate,OperBranchId,TransFlag,PosId)"
                + " values('RT01012612141000001','RT','0101','A',5,0,0,'2026-12-14','1001','2026-12-14 09:30:00','0101','0','1')");
            ExecuteNonQuery_Sale("insert into RetailEntry(SheetId,Sequence,ItemId,ActualQty,OriginalPrice,ActualPrice,SubAmt,PromotionFlag) values('RT01012612141000001',1,'100001',2,2.5,2.5,5,'0')");
            ExecuteNonQuery_Sale("insert into RetailPay(SheetId,Sequence,SellWay,PayWay,CoinId,ExchangeRate,PayAmt,IsOnLineGift,OrderId) values('RT01012612141000001',1,'A','W','RMB',1,5,'0','WX2026121400001')");

            Sync("{}", "InsertRetailEntity");

            JObject sale = new Store(Path.Combine(_dir, "store.json")).List("Retail").Single();
            Assert.Equal(5.0, (double)sale["Amount"]);
            Assert.Equal("2026-12-14 09:30:00", (string)sale["OperDate"]);
            JObject pay = (JObject)sale["RetailPayDetails"].Single();
            Assert.Equal("WX2026121400001", (string)pay["OrderId"]);
            Assert.Equal("0", (string)pay["IsOnLineGift"]);
            Assert.Equal("1", ExecuteDataTable_Sale("select TransFlag from Retail").Rows[0][0].ToString());
        }

        [Fact]
        public void ItemDeletedAtTheHeadOffice_LeavesThePosAtTheNextSync()
        {
            // the item came with an earlier sync (marker 8999)
            CreateConnectionString_Base();
            ExecuteNonQuery_Base("delete from Item where Id='260009'; insert into Item(Id,Barcode,Name,RetailPrice) values('260009','6926000000093','停售商品',3)");
            ExecuteNonQuery_Base("update ts_t_transtype_info set maxFlowId=8999 where funname='ItemEntity'");

            Sync("{\"Tables\":{\"Item\":[{\"FlowId\":9000,\"Id\":\"260009\",\"Name\":\"停售商品\",\"Barcode\":\"6926000000093\",\"ItemClsId\":\"01\",\"UnitId\":\"U1\",\"RetailPrice\":3,\"Func\":\"D\"}]}}", "GetItem");

            Assert.Equal(0, Base("select * from Item where Id='260009'").Rows.Count);
            Assert.Equal(9000L, Convert.ToInt64(Base("select maxFlowId from ts_t_transtype_info where funname='ItemEntity'").Rows[0][0]));
        }
    }
}

using System;
using System.IO;
using System.Linq;
using BravoVo.MenuSetting;
using CybeLix;
using MiraRen;
using Newtonsoft.Json.Linq;
using PelroTor;
using PosApi;
using PriroVex.Service;
using Xunit;

namespace PosScreens.Tests
{
    /// <summary>The sync with the /posapi stand-in: what changed at the head office reaches the POS, and what the POS
    /// made while the head office was down reaches the head office at the next sync.</summary>
    [Collection("pos")]
    public class SyncSweepTests : SQLiteHelper, IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "syncsweep-" + Guid.NewGuid().ToString("N"));
        private PosApiServer _server;

        public void Dispose()
        {
            if (_server != null) _server.Stop();
            Directory.Delete(_dir, true);
        }

        /// <summary>The sync <paramref name="key"/> (targeted at <paramref name="content"/>) from the stand-in seeded with <paramref name="seedJson"/>.</summary>
        private void Sync(string seedJson, string content, int key = 4)
        {
            Directory.CreateDirectory(_dir);
            File.WriteAllText(Path.Combine(_dir, "seed.json"), seedJson);
            _server = new PosApiServer(new Seed(Path.Combine(_dir, "seed.json")), new Store(Path.Combine(_dir, "store.json")), "", "");
            int port = HeadOffice.FreePort();
            _server.Start("http://127.0.0.1:" + port + "/");
            MainMenuForm.isInternet = true;
            User.posBranchId = "0101";
            User.Retail_OpenYs = false;
            // LoginSync's static instance points the client at the configured server when it is first made
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BravoVo.LoginSync).TypeHandle);
            ClientGlobal.BaseAddress = "http://127.0.0.1:" + port;
            CreateConnectionString_Base();
            new SyncEngine(null, false, false, key, content).SetServiceReady();
        }

        [Fact]
        public void LogoSync_KeepsItsMarker()
        {
            Sync("{\"Tables\":{\"LogoPic\":[{\"FlowId\":3,\"LogoPicture\":\"iVBORw0KGgo=\",\"Memo\":\"门店标志\",\"Func\":\"A\"}]}}", "", 3);

            Assert.Equal(3L, Convert.ToInt64(ExecuteDataTable_Base("select maxFlowId from ts_t_transtype_info where funname='LogoPic'").Rows[0][0]));
        }

        [Fact]
        public void ManualSync_RefreshesTheSaleScreensItemCache()
        {
            CreateConnectionString_Base();
            int flowId = Convert.ToInt32(ExecuteDataTable_Base("select ifnull(maxFlowId,0) from ts_t_transtype_info where funname='ItemEntity'").Rows[0][0]) + 1;
            Directory.CreateDirectory(_dir);
            File.WriteAllText(Path.Combine(_dir, "seed.json"), "{\"Tables\":{\"Unit\":[{\"FlowId\":1,\"UnitId\":\"U9\",\"Name\":\"瓶\",\"Func\":\"A\"}],\"Item\":[{\"FlowId\":" + flowId
                + ",\"Id\":\"260010\",\"Name\":\"调价商品\",\"Barcode\":\"6926000000109\",\"ItemClsId\":\"01\",\"UnitId\":\"U9\",\"RetailPrice\":6.5,\"Func\":\"A\"}]}}");
            // the server the POS is set to (IShopWCFService in the config), whose status page NetworkTool checks
            _server = new PosApiServer(new Seed(Path.Combine(_dir, "seed.json")), new Store(Path.Combine(_dir, "store.json")), "", "");
            _server.Start("http://127.0.0.1:" + new Uri(BravoVo.Setting.ConfigUtil.GetClickNodeAttr("IShopWCFService")).Port + "/");
            ClientGlobal.BaseAddress = BravoVo.Setting.ConfigUtil.GetApiBaseAddress();
            User.posBranchId = "0101";
            User.Retail_OpenYs = false;
            for (int i = 0; i < 40 && !BravoVo.App_Code.NetworkTool.Instance().Internet; i++) System.Threading.Thread.Sleep(1000);
            CacheInfo.ItemList = new System.Collections.Generic.List<JalnoVo.Item>();
            // PriroVex's connection is made beside Application.StartupPath, which in a test is the test host's folder
            typeof(PriroVex.ConnectionManager).GetField("Con", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .SetValue(null, new System.Data.SQLite.SQLiteConnection("Data Source=\"" + Path.Combine(Path.GetDirectoryName(typeof(SQLiteHelper).Assembly.Location), "TestData/BravoVo_Data_Base") + "\""));

            // the full sync replaces the shipped hot-key rows with the stand-in's (none here); other tests use them
            ExecuteNonQuery_Base("drop table if exists SyncSweepHotKeys; create table SyncSweepHotKeys as select * from SysHotKeyConfig");
            using (var form = new BravoVo.Trans.TransHome())
            {
                form.Show();
                form.Controls.OfType<System.Windows.Forms.Button>().First(b => b.Text == "开始同步").PerformClick();
                for (int i = 0; i < 300 && form.Controls.OfType<System.Windows.Forms.Label>().First().Text != "同步完成。"; i++)
                {
                    System.Windows.Forms.Application.DoEvents();
                    System.Threading.Thread.Sleep(100);
                }
            }

            ExecuteNonQuery_Base("delete from SysHotKeyConfig; insert into SysHotKeyConfig select * from SyncSweepHotKeys; drop table SyncSweepHotKeys");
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

            Assert.Equal(0, ExecuteDataTable_Base("select * from Item where Id='260009'").Rows.Count);
            Assert.Equal(9000L, Convert.ToInt64(ExecuteDataTable_Base("select maxFlowId from ts_t_transtype_info where funname='ItemEntity'").Rows[0][0]));
        }
    }
}

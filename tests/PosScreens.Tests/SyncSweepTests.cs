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
    /// <summary>What the POS made while the head office was down reaches the /posapi stand-in at the next sync.</summary>
    [Collection("pos")]
    public class SyncSweepTests : SQLiteHelper
    {
        [Fact]
        public void UnsentSale_IsUploadedAtTheNextSync_WithItsPaymentsOrderId()
        {
            string dir = Path.Combine(Path.GetTempPath(), "syncsweep-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var server = new PosApiServer(new Seed(Path.Combine(dir, "seed.json")), new Store(Path.Combine(dir, "store.json")), "", "");
            int port = HeadOffice.FreePort();
            server.Start("http://127.0.0.1:" + port + "/");
            try
            {
                MainMenuForm.isInternet = true;
                User.posBranchId = "0101";
                User.Retail_OpenYs = false;
                // LoginSync's static instance points the client at the configured server when it is first made
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BravoVo.LoginSync).TypeHandle);
                ClientGlobal.BaseAddress = "http://127.0.0.1:" + port;
                CreateConnectionString_Sale();
                ExecuteNonQuery_Sale("delete from Retail; delete from RetailPay; delete from RetailEntry");
                // a sale paid by a scanned payment, saved while the head office was down (TransFlag 0)
                ExecuteNonQuery_Sale("insert into Retail(Id,Type,BranchId,SellWay,Amount,SheetIntegralAmt,EarnedReward,BusinessDate,OperId,OperDate,OperBranchId,TransFlag,PosId)"
                    + " values('RT01012612141000001','RT','0101','A',5,0,0,'2026-12-14','1001','2026-12-14 09:30:00','0101','0','1')");
                ExecuteNonQuery_Sale("insert into RetailEntry(SheetId,Sequence,ItemId,ActualQty,OriginalPrice,ActualPrice,SubAmt,PromotionFlag) values('RT01012612141000001',1,'100001',2,2.5,2.5,5,'0')");
                ExecuteNonQuery_Sale("insert into RetailPay(SheetId,Sequence,SellWay,PayWay,CoinId,ExchangeRate,PayAmt,IsOnLineGift,OrderId) values('RT01012612141000001',1,'A','W','RMB',1,5,'0','WX2026121400001')");

                new SyncEngine(null, false, false, 4, "InsertRetailEntity").SetServiceReady();

                JObject sale = new Store(Path.Combine(dir, "store.json")).List("Retail").Single();
                Assert.Equal(5.0, (double)sale["Amount"]);
                Assert.Equal("2026-12-14 09:30:00", (string)sale["OperDate"]);
                JObject pay = (JObject)sale["RetailPayDetails"].Single();
                Assert.Equal("WX2026121400001", (string)pay["OrderId"]);
                Assert.Equal("0", (string)pay["IsOnLineGift"]);
                Assert.Equal("1", ExecuteDataTable_Sale("select TransFlag from Retail").Rows[0][0].ToString());
            }
            finally
            {
                server.Stop();
                Directory.Delete(dir, true);
            }
        }
    }
}

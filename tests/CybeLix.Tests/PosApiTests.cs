using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CybeLix;
using Newtonsoft.Json.Linq;
using PosApi;
using Xunit;

namespace CybeLix.Tests
{
    /// <summary>
    /// The /posapi stand-in (stubs/PosApi) driven through the CybeLix clients the POS uses.
    /// </summary>
    [Collection("posapi")]
    public class PosApiTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "posapi-" + Guid.NewGuid().ToString("N"));
        private readonly List<PosApiServer> _servers = new List<PosApiServer>();

        private Store Start(string appKey = "")
        {
            Directory.CreateDirectory(_dir);
            string seed = Path.Combine(_dir, "seed.json");
            File.WriteAllText(seed, "{\"Tables\":{\"Branch\":[{\"FlowId\":1,\"BranchId\":\"0101\",\"Name\":\"一号门店\",\"Property\":\"1\",\"SystemId\":\"100101\"}]}}");
            var store = new Store(Path.Combine(_dir, "store.json"));
            int port = Net.FreePort();
            var server = new PosApiServer(new Seed(seed), store, appKey, "");
            server.Start("http://127.0.0.1:" + port + "/");
            _servers.Add(server);
            ClientGlobal.BaseAddress = "http://127.0.0.1:" + port;
            return store;
        }

        public void Dispose()
        {
            _servers.ForEach(s => s.Stop());
            if (Directory.Exists(_dir)) Directory.Delete(_dir, true);
        }

        [Fact]
        public void RegisteredPos_IsFoundByTheNextSearch()
        {
            Start();
            var client = new BranchClient();
            Assert.Equal("", client.SearchPos("0101", "MAC-1"));

            SavePosResponse res = client.SavePos(new SavePosRequest { BranchId = "0101", POSId = "07", MachineName = "till7", LoginIp = "MAC-1" });

            Assert.Equal(0, res.State);
            Assert.Equal("07", client.SearchPos("0101", "MAC-1"));
            Assert.Equal("", client.SearchPos("0101", "MAC-2"));
        }

        [Fact]
        public void SavePos_RefusesUnknownBranch_AndANumberTakenByAnotherMachine()
        {
            Start();
            var client = new BranchClient();
            Assert.Equal(1, client.SavePos(new SavePosRequest { BranchId = "9999", POSId = "01", LoginIp = "MAC-1" }).State);
            Assert.Equal(0, client.SavePos(new SavePosRequest { BranchId = "0101", POSId = "01", LoginIp = "MAC-1" }).State);
            Assert.Equal(2, client.SavePos(new SavePosRequest { BranchId = "0101", POSId = "01", LoginIp = "MAC-2" }).State);
        }

        [Fact]
        public void UploadedSale_IsStoredWithItsLinesAndPayRows()
        {
            Store store = Start();
            var retail = new RetailEntity
            {
                Id = "RT1001012401010070001",
                BranchId = "0101",
                PosId = "07",
                Details = new List<RetailEntryEntity>
                {
                    new RetailEntryEntity { SheetId = "RT1001012401010070001", Sequence = 1, ItemId = "100001", ActualQty = 2, ActualPrice = 2.0, SubAmt = 4.0 },
                    new RetailEntryEntity { SheetId = "RT1001012401010070001", Sequence = 2, ItemId = "100002", ActualQty = 1, ActualPrice = 5.5, SubAmt = 5.5 }
                },
                RetailPayDetails = new List<RetailPayEntity>
                {
                    new RetailPayEntity { SheetId = "RT1001012401010070001", Sequence = "1", PayWay = "01", PayAmt = "9.5" }
                }
            };

            List<RetailEntity> back = new RetailClient().InsertRetailEntity(new InsertRetailEntityRequest { list = new List<RetailEntity> { retail } });

            Assert.Equal(retail.Id, back.Single().Id);
            JObject saved = store.List("Retail").Single();
            Assert.Equal(new[] { "100001", "100002" }, saved["Details"].Select(d => (string)d["ItemId"]));
            Assert.Equal(5.5, (double)saved["Details"][1]["SubAmt"]);
            Assert.Equal("9.5", (string)saved["RetailPayDetails"].Single()["PayAmt"]);
        }

        [Fact]
        public void SheetIdService_AnswersTheHighestUploadedNumberOfThatTillAndDay()
        {
            Start();
            var client = new RetailClient();
            Assert.Equal("", client.GetSheetIdService("100101;240101;07"));
            client.InsertRetailEntity(new InsertRetailEntityRequest { list = new List<RetailEntity>
            {
                new RetailEntity { Id = "RT100101240101070002" }, new RetailEntity { Id = "RT100101240101070009" }, new RetailEntity { Id = "RT100101240101080010" }
            } });

            Assert.Equal("RT100101240101070009", client.GetSheetIdService("100101;240101;07"));
        }

        [Fact]
        public void IsExistRetailId_AnswersUnknown_Same_OrChangedSale()
        {
            Start();
            var client = new RetailClient();
            client.InsertRetailEntity(new InsertRetailEntityRequest { list = new List<RetailEntity>
            {
                new RetailEntity { Id = "RT010126121401001", BranchId = "0101", Amount = 9.5, VipId = "V001" }
            } });

            Assert.Equal("2", client.IsExistRetailId("RT010126121401002", 9.5, "V001"));
            Assert.Equal("0", client.IsExistRetailId("RT010126121401001", 9.5, "V001"));
            Assert.Equal("1", client.IsExistRetailId("RT010126121401001", 8.5, "V001"));
            Assert.Equal("1", client.IsExistRetailId("RT010126121401001", 9.5, ""));
        }

        [Fact]
        public void TableBySql_FindsASheetWhoseMemoHoldsPlusAndHash()
        {
            Store store = Start();
            store.Add("Sheet.StockAdjust", JObject.Parse("{\"Id\":\"SA0001\",\"Memo\":\"A+B #1\"}"));
            store.Add("Sheet.StockAdjust", JObject.Parse("{\"Id\":\"SA0002\",\"Memo\":\"A B\"}"));

            var table = new SheetClient().GetTableBySql("a.Id", "StockAdjust a", "and a.Memo = 'A+B #1'");

            Assert.Equal(new[] { "SA0001" }, table.Rows.Cast<System.Data.DataRow>().Select(r => (string)r["Id"]).ToArray());
        }

        [Fact]
        public void WrongSign_IsRefusedWithTheSignErrorCode()
        {
            Start(appKey: "K1");
            // The client signs with ClientGlobal.AppKey (""), the server expects "K1".
            Assert.Throws<SignException>(() => new PaymentClient().GetPaymentEntityList(-1));
            // An unsigned controller still answers.
            Assert.Equal(1, new BranchClient().GetBranchEntityList(-1).MaxFlowId);
        }
    }
}

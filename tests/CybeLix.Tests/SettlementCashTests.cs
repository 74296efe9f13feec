using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using PosApi;
using Xunit;

namespace CybeLix.Tests
{
    /// <summary>
    /// 班结/日结 of the /posapi stand-in, read through the RetailClient the settlement screens use, after two cash
    /// sales uploaded as the POS uploads them: the paid line (SellWay A) and the change line (SellWay D).
    /// </summary>
    [Collection("posapi")]
    public class SettlementCashTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "posapi-" + Guid.NewGuid().ToString("N"));
        private PosApiServer _server;

        public void Dispose()
        {
            _server?.Stop();
            if (Directory.Exists(_dir)) Directory.Delete(_dir, true);
        }

        [Fact]
        public void ShiftAndDaySums_CountTheCashKept_NotTheChangeGivenBack()
        {
            Directory.CreateDirectory(_dir);
            string seed = Path.Combine(_dir, "seed.json");
            File.WriteAllText(seed, "{\"Tables\":{\"Payment\":[{\"FlowId\":1,\"PaymentId\":\"A\",\"Name\":\"现金\"}]}}");
            int port = Net.FreePort();
            _server = new PosApiServer(new Seed(seed), new Store(null), "", "");
            _server.Start("http://127.0.0.1:" + port + "/");
            ClientGlobal.BaseAddress = "http://127.0.0.1:" + port;
            var client = new RetailClient();
            client.InsertRetailEntity(new InsertRetailEntityRequest { list = new List<RetailEntity>
            {
                Sale("RT010126121410001", 8.5, "20", "11.5"), Sale("RT010126121410002", 4.5, "10", "5.5")
            } });

            foreach (bool daySum in new[] { false, true })
            {
                DataTable sum = client.GetCashierDaysumDate("1001", "2026-12-14", "0101", daySum, "1");
                Assert.Equal("13.00", sum.Select("Name='现金'").Single()["Value"]);
            }
        }

        private static RetailEntity Sale(string id, double amount, string paid, string change)
        {
            return new RetailEntity
            {
                Id = id, BranchId = "0101", PosId = "1", OperId = "1001", DutyTime = "2026-12-14", OperDate = "2026-12-14 10:00:00", Amount = amount,
                RetailPayDetails = new List<RetailPayEntity>
                {
                    new RetailPayEntity { SheetId = id, Sequence = "1", SellWay = "A", PayWay = "A", PayAmt = paid },
                    new RetailPayEntity { SheetId = id, Sequence = "2", SellWay = "D", PayWay = "A", PayAmt = change }
                }
            };
        }
    }
}

using System;
using System.Data;
using System.IO;
using PosApi;
using Xunit;

namespace CybeLix.Tests
{
    /// <summary>
    /// 会员管理's calls to the /posapi stand-in through the VipClient the member pages use: what the next lookup
    /// shows after 积分增减, and the gift table 积分兑换's 选择礼品 (QueryItem) reads.
    /// </summary>
    [Collection("posapi")]
    public class VipManageStandInTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "posapi-" + Guid.NewGuid().ToString("N"));
        private PosApiServer _server;

        private VipClient Start(string tables)
        {
            Directory.CreateDirectory(_dir);
            string seed = Path.Combine(_dir, "seed.json");
            File.WriteAllText(seed, "{\"Tables\":{" + tables + "}}");
            int port = Net.FreePort();
            _server = new PosApiServer(new Seed(seed), new Store(null), "", "");
            _server.Start("http://127.0.0.1:" + port + "/");
            ClientGlobal.BaseAddress = "http://127.0.0.1:" + port;
            return new VipClient();
        }

        public void Dispose()
        {
            _server?.Stop();
            if (Directory.Exists(_dir)) Directory.Delete(_dir, true);
        }

        [Fact]
        public void PointsTakenOff_ShowInTheNextLookup()
        {
            VipClient client = Start("\"Vip\":[{\"FlowId\":1,\"VipId\":\"8000001\",\"Status\":\"2\",\"Integral\":500,\"TotalIntegral\":500}]");

            Assert.Equal("1", client.IntegralIncreaseOrDecrease(new IntegralIncreaseOrDecreaseRequest { VipId = "8000001", IntegralSum = -10, UserId = "1001", BranchId = "0101" }));

            VipMEntity vip = client.GetVipBaseInfo("8000001");
            Assert.Equal(490, vip.Integral);
            Assert.Equal(490, vip.TotalIntegral);
        }

        [Fact]
        public void GiftPicker_GetsTheGiftByIdAndItsPoints()
        {
            VipClient client = Start("\"Item\":[{\"FlowId\":1,\"ItemId\":\"100001\",\"Name\":\"矿泉水550ml\",\"UnitId\":\"01\"}],"
                + "\"IntegralExchangeEntry\":[{\"FlowId\":1,\"SheetId\":\"IE0001\",\"ItemId\":\"100001\",\"Barcode\":\"6900000000017\",\"Integral\":100,\"UnitFactor\":1}]");

            DataTable gifts = client.GetGiftByIntegralExchange("8000001", "0101", "01", 500, "", "", "");

            DataRow gift = gifts.Rows[0];
            Assert.Equal("100001", gift["Id"].ToString());
            Assert.Equal(100.0, Convert.ToDouble(gift["ActualIntegral"]));
        }
    }
}

using System;
using System.IO;
using PosApi;
using Xunit;

namespace CybeLix.Tests
{
    /// <summary>
    /// 积分增减 on the /posapi stand-in through the VipClient the member screen uses: the next lookup shows the
    /// points the screen shows after the change (available and total points both moved by the net amount).
    /// </summary>
    [Collection("posapi")]
    public class VipPointsChangeTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "posapi-" + Guid.NewGuid().ToString("N"));
        private PosApiServer _server;

        public void Dispose()
        {
            _server?.Stop();
            if (Directory.Exists(_dir)) Directory.Delete(_dir, true);
        }

        [Fact]
        public void PointsTakenOff_ShowInTheNextLookup()
        {
            Directory.CreateDirectory(_dir);
            string seed = Path.Combine(_dir, "seed.json");
            File.WriteAllText(seed, "{\"Tables\":{\"Vip\":[{\"FlowId\":1,\"VipId\":\"8000001\",\"Status\":\"2\",\"Integral\":500,\"TotalIntegral\":500}]}}");
            int port = Net.FreePort();
            _server = new PosApiServer(new Seed(seed), new Store(null), "", "");
            _server.Start("http://127.0.0.1:" + port + "/");
            ClientGlobal.BaseAddress = "http://127.0.0.1:" + port;
            var client = new VipClient();

            Assert.Equal("1", client.IntegralIncreaseOrDecrease(new IntegralIncreaseOrDecreaseRequest { VipId = "8000001", IntegralSum = -10, UserId = "1001", BranchId = "0101" }));

            VipMEntity vip = client.GetVipBaseInfo("8000001");
            Assert.Equal(490, vip.Integral);
            Assert.Equal(490, vip.TotalIntegral);
        }
    }
}

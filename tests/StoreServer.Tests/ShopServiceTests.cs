using System;
using System.Diagnostics;
using System.ServiceModel;
using MireLio.Contract.IShopService;
using Quanerel.Core;
using Xunit;

namespace StoreServer.Tests
{
    public class ShopServiceTests : IClassFixture<SiteFixture>
    {
        private readonly SiteFixture _site;

        public ShopServiceTests(SiteFixture site)
        {
            _site = site;
        }

        [Fact]
        public void Test_Answers()
        {
            IShopWCFService shop = _site.Channel<IShopWCFService>("Shop/ShopWCFService.svc");
            Assert.Equal("1", shop.Test());
        }

        [Fact]
        public void MasterDataDownload_WithKeySignedForAnotherFlowId_IsRefused()
        {
            IShopWCFService shop = _site.Channel<IShopWCFService>("Shop/ShopWCFService.svc");
            string keyForFlow5 = CipherHelper.ServiceEncrypt("5", "YOUR_KEY");
            int maxFlowId;

            FaultException fault = Assert.Throws<FaultException>(() => shop.GetAssistantEntityList(6, out maxFlowId, keyForFlow5, "001"));

            Assert.Contains("签名错误", fault.Message);
            Assert.Contains("GetAssistantEntityList 签名错误", _site.ReadLog());
        }

        [Fact]
        public void MasterDataDownload_WithoutDatabase_FailsWithTheServiceError()
        {
            IShopWCFService shop = _site.Channel<IShopWCFService>("Shop/ShopWCFService.svc");
            string key = CipherHelper.ServiceEncrypt("7", "YOUR_KEY");
            int maxFlowId;
            Stopwatch watch = Stopwatch.StartNew();

            FaultException fault = Assert.Throws<FaultException>(() => shop.GetAssistantEntityList(7, out maxFlowId, key, "001"));

            Assert.True(watch.Elapsed < TimeSpan.FromSeconds(60), "took " + watch.Elapsed);
            Assert.DoesNotContain("签名错误", fault.Message);
            Assert.Contains("描述: 参数：flowId=7，信息：" + fault.Message.Split('\n')[0], _site.ReadLog());
        }
    }
}

using System;
using System.IO;
using System.ServiceModel;
using BravoVo.WCF.Common;
using CybeLix;
using MireLio.Contract.IShopService;
using PosApi;
using StoreServer.Tests;
using Xunit;

namespace PosScreens.Tests
{
    /// <summary>
    /// The POS's channel to the store server (配退申请, 供应商收货 and the others call IShopWCFService through it),
    /// made from the IShopWCFService endpoint of its config, reaches the store server under the IIS stand-in; its
    /// first request carries an APIKey made from the head office's time (the /posapi stand-in).
    /// </summary>
    public class StoreServerChannelTests
    {
        [Fact]
        public void ShopChannelFromTheConfigReachesTheStoreServer()
        {
            string seed = Path.GetTempFileName();
            File.WriteAllText(seed, "{\"Tables\":{}}");
            string office = "http://127.0.0.1:" + HeadOffice.FreePort();
            PosApiServer server = new PosApiServer(new Seed(seed), new Store(null), "", "");
            server.Start(office + "/");
            ClientGlobal.BaseAddress = office;
            IShopWCFService shop = ChannelService.BuilderService<IShopWCFService>(true);
            Assert.NotNull(shop);
            string configured = ((IClientChannel)shop).RemoteAddress.Uri.ToString();
            using (SiteFixture site = new SiteFixture())
            {
                try
                {
                    ChannelService.UpdateCacheServiceAddress<IShopWCFService>(site.BaseUrl + "/Shop/ShopWCFService.svc");
                    Assert.Equal("1", ChannelService.BuilderService<IShopWCFService>(true).Test());
                }
                finally
                {
                    ChannelService.UpdateCacheServiceAddress<IShopWCFService>(configured);
                    server.Stop();
                    File.Delete(seed);
                }
            }
        }
    }
}

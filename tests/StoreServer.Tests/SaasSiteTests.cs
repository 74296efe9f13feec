using System.IO;
using System.ServiceModel;
using MireLio.Contract.IShopService;
using Xunit;

namespace StoreServer.Tests
{
    /// <summary>The store server started with SAAS mode on and the city platform off in its Web.config.</summary>
    public class SaasSiteFixture : SiteFixture
    {
        public SaasSiteFixture() : base(dir =>
        {
            string config = Path.Combine(dir, "Web.config");
            File.WriteAllText(config, File.ReadAllText(config).Replace("key=\"SAAS\" value=\"false\"", "key=\"SAAS\" value=\"true\""));
        })
        { }
    }

    public class SaasSiteTests : IClassFixture<SaasSiteFixture>
    {
        private readonly SaasSiteFixture _site;

        public SaasSiteTests(SaasSiteFixture site)
        {
            _site = site;
        }

        [Fact]
        public void IsSAAS_AnswersTheSaasSetting()
        {
            Assert.True(_site.Channel<IShopWCFService>("Shop/ShopWCFService.svc").IsSAAS());
        }

        /// <summary>The POS lowercases the server address it is given (ConfigUtil.GetWcfUrl); IIS ignores the case.</summary>
        [Fact]
        public void LowercasedAddress_ReachesTheService()
        {
            string address = (_site.BaseUrl + "/Shop/ShopWCFService.svc").ToLower();

            Assert.Equal("1", new ChannelFactory<IShopWCFService>(new BasicHttpBinding(), address).CreateChannel().Test());
        }
    }
}

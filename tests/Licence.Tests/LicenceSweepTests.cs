using System;
using System.IO;
using System.ServiceModel;
using BelneFen;
using TellaVan;
using Xunit;

namespace Licence.Tests
{
    public class LicenceSweepTests
    {
        /// <summary>
        /// With the licence server's ITellaVan endpoint down, the client's channel switches to the ITellaVan_Bak1
        /// endpoint of its config (here a config of its own, in an application domain of its own; both addresses are
        /// down, and the code then keeps the backup's channel).
        /// </summary>
        [Fact]
        public void LicenceChannelSwitchesToTheBackupEndpointWhenTheMainOneFailsItsTest()
        {
            string config = Path.Combine(Path.GetTempPath(), "licence-bak1-" + Guid.NewGuid().ToString("N") + ".config");
            File.WriteAllText(config, "<configuration><system.serviceModel><client>" +
                "<endpoint name=\"ITellaVan\" address=\"http://127.0.0.1:9/BraroMex.svc\" binding=\"basicHttpBinding\" contract=\"TellaVan.ITellaVan\" />" +
                "<endpoint name=\"ITellaVan_Bak1\" address=\"http://127.0.0.1:9/Bak1/BraroMex.svc\" binding=\"basicHttpBinding\" contract=\"TellaVan.ITellaVan\" />" +
                "</client></system.serviceModel></configuration>");
            AppDomain domain = AppDomain.CreateDomain("bak1", null,
                new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config });
            try
            {
                domain.DoCallBack(BuildLicenceChannel);

                Assert.Equal("http://127.0.0.1:9/Bak1/BraroMex.svc", domain.GetData("address"));
            }
            finally
            {
                AppDomain.Unload(domain);
                File.Delete(config);
            }
        }

        private static void BuildLicenceChannel()
        {
            var channel = (IClientChannel)ChannelService.BuilderService<ITellaVan>();
            AppDomain.CurrentDomain.SetData("address", channel.RemoteAddress.Uri.ToString());
        }
    }
}

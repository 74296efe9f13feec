using System;
using System.ServiceModel;
using BelneFen;
using TellaVan;
using Xunit;

namespace Licence.Tests
{
    /// <summary>
    /// The licence client's channel to the licence server (ArchiveAgent's calls) is made from the ITellaVan endpoint
    /// of its config; when its probing Test call fails (here App.config's addresses are served by nothing), the
    /// ITellaVan_Bak1 endpoint's channel is used, and kept when that one fails too.
    /// </summary>
    public class LicenceChannelTests
    {
        [Fact]
        public void BuilderServiceFallsBackToTheBackupEndpointWhenTheMainOneFailsItsTest()
        {
            ITellaVan service = ChannelService.BuilderService<ITellaVan>();

            Assert.NotNull(service);
            Assert.Equal(new Uri("http://127.0.0.1:9/Bak1/BraroMex.svc"), ((IClientChannel)service).RemoteAddress.Uri);
        }
    }
}

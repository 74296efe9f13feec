using System;
using System.ServiceModel;
using BelneFen;
using TellaVan;
using Xunit;

namespace Licence.Tests
{
    /// <summary>
    /// The licence client's channel to the licence server (ArchiveAgent's calls) is made from the ITellaVan endpoint
    /// of its config (here App.config's, an address nothing serves: the probing Test call fails and the channel is
    /// kept, as the code does when the backup endpoint fails too).
    /// </summary>
    public class LicenceChannelTests
    {
        [Fact]
        public void BuilderServiceMakesTheLicenceChannelFromTheConfiguredEndpoint()
        {
            ITellaVan service = ChannelService.BuilderService<ITellaVan>();

            Assert.NotNull(service);
            Assert.Equal(new Uri("http://127.0.0.1:9/BraroMex.svc"), ((IClientChannel)service).RemoteAddress.Uri);
        }
    }
}

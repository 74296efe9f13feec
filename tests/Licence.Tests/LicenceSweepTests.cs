using System;
using System.IO;
using System.ServiceModel;
using BelneFen;
using TellaVan;
using TellaVan.Model;
using Xunit;

namespace Licence.Tests
{
    /// <summary>
    /// Each try runs in an application domain of its own, with its own config and the licence parts' statics fresh
    /// (the client's channel caches; the server's connection strings and its one DbOpr, made for the first database).
    /// </summary>
    public class LicenceSweepTests
    {
        private static object InOwnDomain(CrossAppDomainDelegate run, string configXml, string data)
        {
            string config = Path.Combine(Path.GetTempPath(), "licence-sweep-" + Guid.NewGuid().ToString("N") + ".config");
            File.WriteAllText(config, configXml);
            AppDomain domain = AppDomain.CreateDomain("sweep", null,
                new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config });
            try
            {
                domain.SetData("data", data);
                domain.DoCallBack(run);
                return domain.GetData("result");
            }
            finally
            {
                AppDomain.Unload(domain);
                File.Delete(config);
            }
        }

        /// <summary>
        /// With the licence server's ITellaVan endpoint down, the client's channel switches to the ITellaVan_Bak1
        /// endpoint of its config (both are down here, and the code then keeps the backup's channel).
        /// </summary>
        [Fact]
        public void LicenceChannelSwitchesToTheBackupEndpointWhenTheMainOneFailsItsTest()
        {
            object address = InOwnDomain(BuildLicenceChannel, "<configuration><system.serviceModel><client>" +
                "<endpoint name=\"ITellaVan\" address=\"http://127.0.0.1:9/BraroMex.svc\" binding=\"basicHttpBinding\" contract=\"TellaVan.ITellaVan\" />" +
                "<endpoint name=\"ITellaVan_Bak1\" address=\"http://127.0.0.1:9/Bak1/BraroMex.svc\" binding=\"basicHttpBinding\" contract=\"TellaVan.ITellaVan\" />" +
                "</client></system.serviceModel></configuration>", null);

            Assert.Equal("http://127.0.0.1:9/Bak1/BraroMex.svc", address);
        }

        private static void BuildLicenceChannel()
        {
            var channel = (IClientChannel)ChannelService.BuilderService<ITellaVan>();
            AppDomain.CurrentDomain.SetData("result", channel.RemoteAddress.Uri.ToString());
        }

        /// <summary>
        /// The licence server logs a refused token (IllegalRequest) and an operation's error (its log) under the
        /// operation that was called.
        /// </summary>
        [Fact]
        public void BraroMexLogsUnderTheOperationCalled()
        {
            using (var db = new CustomerDb("TellaVan", ""))
            {
                InOwnDomain(CallBraroMex, "<configuration />", db.ConnectionString);

                Assert.Equal("AddInstallInfo,GetAllUrlAddrs", db.Scalar("select group_concat(MethodName) from IllegalRequest"));
                string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", "log" + DateTime.Now.ToString("yyyyMMdd") + ".txt");
                Assert.Contains("错误方法: UpLoadCustSrvInfo", File.ReadAllText(log));
            }
        }

        private static void CallBraroMex()
        {
            TellaVan.DataS.DbUtil.SetConnString("AuthConnectionString", (string)AppDomain.CurrentDomain.GetData("data"));
            var service = (BraroMex)Activator.CreateInstance(typeof(BraroMex), true);
            AccessToken token = AccessToken.GenToken("cust-5", "Demo Store", "", "pos_store", "", "", "10.0.0.8", "1001");
            AccessToken forged = AccessToken.GenToken("cust-5", "Demo Store", "", "pos_store", "", "", "10.0.0.8", "1001");
            typeof(AccessToken).GetProperty("Key").SetValue(forged, "Zm9yZ2VkIGtleQ==");

            service.AddInstallInfo(new InstallRec(), forged);
            service.GetAllUrlAddrs(forged);
            try { service.UpLoadCustSrvInfo(new CustValidationInfo { CustId = "cust-5" }, token); } catch (Exception) { }
        }
    }
}

using System;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using TellaVan;
using TellaVan.Model;
using Xunit;

namespace Licence.Tests
{
    public class TokenCheckTests
    {
        /// <summary>
        /// A token whose key was not made from its own seed and date, as a client without the
        /// token algorithm would send it over the wire.
        /// </summary>
        private static AccessToken ForgedToken()
        {
            var serializer = new DataContractSerializer(typeof(AccessToken));
            var ms = new MemoryStream();
            serializer.WriteObject(ms, AccessToken.GenToken("cust-1", "Demo Store", "", "pos_store", "", "", "10.0.0.8", "1001"));
            string xml = Encoding.UTF8.GetString(ms.ToArray());
            int start = xml.IndexOf("<Key>") + 5;
            xml = xml.Substring(0, start) + "Zm9yZ2VkIGtleQ==" + xml.Substring(xml.IndexOf("</Key>"));
            return (AccessToken)serializer.ReadObject(new MemoryStream(Encoding.UTF8.GetBytes(xml)));
        }

        [Fact]
        public void BraroMexRefusesBadTokenAndLogsTheRequest()
        {
            using (var db = new CustomerDb("TellaVan", ""))
            {
                TellaVan.DataS.DbUtil.SetConnString("AuthConnectionString", db.ConnectionString);
                var service = (BraroMex)Activator.CreateInstance(typeof(BraroMex), true);

                var ex = Assert.Throws<InvalidOperationException>(() => service.Test(ForgedToken()));
                Assert.Null(service.AddInstallInfo(new InstallRec(), ForgedToken()));
                Assert.Null(service.GetAllUrlAddrs(ForgedToken()));

                Assert.Equal("校验不通过", ex.Message);
                Assert.Equal("Test,AddInstallInfo,GetAllUrlAddrs", db.Scalar("select group_concat(MethodName) from IllegalRequest where CustId = 'cust-1'"));
            }
        }

        [Fact]
        public void BraroMexGetCustSNLogsTheDatabaseRefusal()
        {
            using (var db = new CustomerDb("TellaVan", ""))
            {
                TellaVan.DataS.DbUtil.SetConnString("AuthConnectionString", db.ConnectionString);
                var service = (BraroMex)Activator.CreateInstance(typeof(BraroMex), true);

                Assert.Null(service.GetCustSN("cust-2", AccessToken.GenToken("cust-2", "Demo Store", "", "pos_store", "", "", "10.0.0.8", "1001")));

                string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", "log" + DateTime.Now.ToString("yyyyMMdd") + ".txt");
                Assert.Contains("custId:cust-2", File.ReadAllText(log));
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.ServiceModel;
using System.Text.RegularExpressions;
using MireLio.Contract.IShopService;
using Quanerel.Core;
using SqlServerStandIn;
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

    /// <summary>The store server with its database at the SQL Server stand-in, holding gift tickets.</summary>
    public class ShopSiteOnDbFixture : SiteFixture, IDisposable
    {
        public string DbFile { get; private set; }
        private readonly TdsServer _sql;

        public ShopSiteOnDbFixture() : this(Path.GetTempFileName()) { }

        private ShopSiteOnDbFixture(string db) : this(db, Seed(db)) { }

        private ShopSiteOnDbFixture(string db, TdsServer sql) : base(dir =>
        {
            string config = Path.Combine(dir, "Web.config");
            File.WriteAllText(config, Regex.Replace(File.ReadAllText(config), "key=\"ConnectionString\" value=\"[^\"]*\"",
                "key=\"ConnectionString\" value=\"" + sql.ConnectionString.Replace("Password=;", "") + "\""));
        })
        {
            DbFile = db;
            _sql = sql;
        }

        private static TdsServer Seed(string db)
        {
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + db))
            {
                conn.Open();
                // VipId as wide as its column: a longer one is refused, as SQL Server refuses it.
                new SQLiteCommand("create table GiftTicketActivityEntry (GiftTicketId text, Status text, VipId text check(length(VipId) <= 20));" +
                    "insert into GiftTicketActivityEntry values ('G1','1',null),('G2','2','8000002'),('G3','1',null)", conn).ExecuteNonQuery();
            }
            return new TdsServer(db, "MireLio");
        }

        public string Status(string ticket)
        {
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + DbFile))
            {
                conn.Open();
                SQLiteCommand cmd = new SQLiteCommand("select Status from GiftTicketActivityEntry where GiftTicketId=@id", conn);
                cmd.Parameters.AddWithValue("@id", ticket);
                return Convert.ToString(cmd.ExecuteScalar());
            }
        }

        public new void Dispose()
        {
            base.Dispose();
            _sql.Dispose();
            File.Delete(DbFile);
        }
    }

    public class ShopServiceOnDbTests : IClassFixture<ShopSiteOnDbFixture>
    {
        private readonly ShopSiteOnDbFixture _site;

        public ShopServiceOnDbTests(ShopSiteOnDbFixture site)
        {
            _site = site;
        }

        [Fact]
        public void GiftUseById_WithAUsedTicketLaterInTheList_RedeemsNone()
        {
            IShopWCFService shop = _site.Channel<IShopWCFService>("Shop/ShopWCFService.svc");

            Assert.Equal("1", shop.GiftUseById(new List<string> { "G1", "G2" }, "8000001"));
            Assert.Equal("1", _site.Status("G1"));
        }

        [Fact]
        public void GiftUseById_WhenTheDatabaseRefusesTheRedemption_DoesNotReportSuccess()
        {
            IShopWCFService shop = _site.Channel<IShopWCFService>("Shop/ShopWCFService.svc");

            Assert.Throws<FaultException>(() => shop.GiftUseById(new List<string> { "G3" }, "800000100000000000001"));
            Assert.Equal("1", _site.Status("G3"));
        }
    }
}

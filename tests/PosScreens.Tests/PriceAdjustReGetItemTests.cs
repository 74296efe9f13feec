using System;
using System.Data.SQLite;
using System.IO;
using System.ServiceModel;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BravoVo.Trans.Service;
using BravoVo.WCF.Common;
using CybeLix;
using MireLio.Contract.IShopService;
using PosApi;
using SqlServerStandIn;
using StoreServer.Tests;
using Xunit;

namespace PosScreens.Tests
{
    public class PriceAdjustReGetItemTests
    {
        /// <summary>The store server with its database at the SQL Server stand-in.</summary>
        private sealed class SiteOnDb : SiteFixture
        {
            public SiteOnDb(string connectionString) : base(dir =>
            {
                string config = Path.Combine(dir, "Web.config");
                File.WriteAllText(config, Regex.Replace(File.ReadAllText(config), "key=\"ConnectionString\" value=\"[^\"]*\"",
                    "key=\"ConnectionString\" value=\"" + connectionString + "\""));
            })
            { }
        }

        /// <summary>After 调价's 审核 the POS asks the store server how many items changed (GetFirstTranToXml, its SQL
        /// encrypted with the key the server decrypts it with); the answer comes back without an error.</summary>
        [Fact]
        public void PriceAdjustReGetItem_CountsChangedItemsOnTheStoreServer()
        {
            string db = Path.GetTempFileName();
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + db))
            {
                conn.Open();
                new SQLiteCommand("create table ItemTracing (FlowId int, ItemId text)", conn).ExecuteNonQuery();
            }
            string seed = Path.GetTempFileName();
            File.WriteAllText(seed, "{\"Tables\":{}}");
            PosApiServer office = new PosApiServer(new Seed(seed), new Store(null), "", "");
            string officeUrl = "http://127.0.0.1:" + HeadOffice.FreePort();
            office.Start(officeUrl + "/");
            ClientGlobal.BaseAddress = officeUrl;
            string configured = ((IClientChannel)ChannelService.BuilderService<IShopWCFService>(true)).RemoteAddress.Uri.ToString();
            string log = Path.Combine(Application.StartupPath, "Log", "log" + DateTime.Now.ToString("yyyyMMdd") + ".txt");
            try
            {
                using (TdsServer sql = new TdsServer(db, "MireLio"))
                using (SiteOnDb site = new SiteOnDb(sql.ConnectionString.Replace("Password=;", "")))
                {
                    ChannelService.UpdateCacheServiceAddress<IShopWCFService>(site.BaseUrl + "/Shop/ShopWCFService.svc");
                    int before = File.Exists(log) ? File.ReadAllBytes(log).Length : 0;

                    SyncAssign.ReGetItem();

                    byte[] all = File.Exists(log) ? File.ReadAllBytes(log) : new byte[0];
                    Assert.DoesNotContain("指定商品同步失败", Encoding.UTF8.GetString(all, before, all.Length - before));
                }
            }
            finally
            {
                ChannelService.UpdateCacheServiceAddress<IShopWCFService>(configured);
                office.Stop();
                File.Delete(seed);
                File.Delete(db);
            }
        }
    }
}

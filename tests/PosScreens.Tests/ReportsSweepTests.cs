using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BravoVo;
using BravoVo.MenuSetting;
using CybeLix;
using DorraVik;
using JalnoVo;
using Newtonsoft.Json.Linq;
using PelroTor;
using PosApi;
using Xunit;

namespace PosScreens.Tests
{
    /// <summary>The query screens against what was sold.</summary>
    [Collection("pos")]
    public class ReportsSweepTests : MiraRen.SQLiteHelper
    {
        [Fact]
        public void HandIn_LeavesTheExampleSeedsCashForTheCashierToCount()
        {
            string dir = Path.GetDirectoryName(typeof(PosApiServer).Assembly.Location);
            JObject cash = new Seed(Path.Combine(dir, "seed.example.json")).Table("Payment").Single(p => (string)p["Name"] == "现金");
            CreateConnectionString_Base();
            ExecuteNonQuery_Base("delete from Payment; insert into Payment(Id,Name,PosFlag) values(@Id,'现金','1')", new[] { new SQLiteParameter("@Id", (string)cash["PaymentId"]) });
            new RetailBLL().InsertRetail(new Retail { Id = "1261214090001", Type = "RS", BranchId = "0101", SellWay = "A", Amount = 4, BusinessDate = "2026-12-14",
                OperId = "1001", OperDate = "2026-12-14 09:00:00", OperBranchId = "0101", PosId = "9", DutyTime = "2026-12-14",
                RetailEntryList = new List<RetailEntry>(),
                RetailPayList = new List<RetailPay> { new RetailPay { Sequence = 1, SellWay = "A", PayWay = (string)cash["PaymentId"], CoinId = "RMB", ExchangeRate = 1, PayAmt = 4 } } }, null);

            DataRow row = new HandInMoneyBll().payWay("0101", "1001", "2026-12-14").Rows.Cast<DataRow>().Single(r => (string)r["PayWay"] == "现金");
            Assert.Equal("", row["PayAmt"]);
        }

        [Fact]
        public void StockQuery_TakesTheUploadedSalesOffTheStock()
        {
            string dir = Path.GetDirectoryName(typeof(PosApiServer).Assembly.Location);
            var server = new PosApiServer(new Seed(Path.Combine(dir, "seed.example.json")), new Store(null), "", "");
            int port = HeadOffice.FreePort();
            server.Start("http://127.0.0.1:" + port + "/");
            ClientGlobal.BaseAddress = "http://127.0.0.1:" + port;
            User.userId = "1001";
            User.posBranchId = "0101";
            MainMenuForm.isInternet = true;
            try
            {
                new RetailClient().InsertRetailEntity(new InsertRetailEntityRequest
                {
                    list = new List<RetailEntity> { new RetailEntity { Id = "1261214000001", BranchId = "0101", SellWay = "A", Amount = 4,
                        Details = new List<RetailEntryEntity> { new RetailEntryEntity { ItemId = "100001", ActualQty = 2, UnitFactor = 1, SubAmt = 4 } } } }
                });
                using (var screen = new QueryStock())
                {
                    BindingFlags any = BindingFlags.Instance | BindingFlags.NonPublic;
                    ((TextBox)typeof(QueryStock).GetField("txtItem", any).GetValue(screen)).Text = "100001";
                    typeof(QueryStock).GetMethod("Search", any).Invoke(screen, null);
                    DataGridView grid = (DataGridView)typeof(QueryStock).GetField("dgvStock", any).GetValue(screen);
                    DataGridViewRow store = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["BranchName"].Value == "一号门店");
                    Assert.Equal(118.0, System.Convert.ToDouble(store.Cells["StockQty"].Value));
                }
            }
            finally
            {
                MainMenuForm.isInternet = false;
                server.Stop();
            }
        }
    }
}

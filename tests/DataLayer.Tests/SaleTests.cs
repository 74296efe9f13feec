using System.Collections.Generic;
using System.Linq;
using DorraVik;
using JalnoVo;
using Xunit;

namespace DataLayer.Tests
{
    [Collection("pos databases")]
    public class SaleTests
    {
        private readonly PosDatabases db;
        public SaleTests(PosDatabases db) { this.db = db; MasterData.Ensure(); }

        private static Retail NewSale(string id)
        {
            return new Retail
            {
                Id = id, Type = "RS", BranchId = "01", SellWay = "A", Amount = 7.5, BusinessDate = "2024-05-01",
                OperId = "1001", OperDate = "2024-05-01 10:00:00", OperBranchId = "01", PosId = "01", DutyTime = "2024-05-01",
                RetailEntryList = new List<RetailEntry>
                {
                    new RetailEntry { Sequence = 1, ItemId = MasterData.ItemId, BarCode = MasterData.Barcode, ActualQty = 3, OriginalPrice = 2.5, ActualPrice = 2.5, SubAmt = 7.5, PromotionFlag = "0", InvoiceFlag = "0", UnitFactor = 1 }
                },
                RetailPayList = new List<RetailPay>
                {
                    new RetailPay { Sequence = 1, SellWay = "A", PayWay = "A", CoinId = "RMB", ExchangeRate = 1, PayAmt = 5, PayDate = "2024-05-01 10:00:00" },
                    new RetailPay { Sequence = 2, SellWay = "A", PayWay = "Z", CoinId = "RMB", ExchangeRate = 1, PayAmt = 2.5, PayDate = "2024-05-01 10:00:00" }
                }
            };
        }

        [Fact]
        public void SaleSavedByRetailBllIsReadBackWithItsPayLines()
        {
            RetailBLL bll = new RetailBLL();
            Assert.True(bll.InsertRetail(NewSale("RS0100000001"), null));

            Retail back = bll.GetRetail("RS0100000001");
            Assert.Equal(7.5, back.Amount);
            Assert.Equal("01", back.PosId);
            List<RetailPay> pays = bll.searchRetailPay("RS0100000001");
            Assert.Equal(new[] { "A:5", "Z:2.5" }, pays.Select(p => p.PayWay + ":" + p.PayAmt).OrderBy(s => s).ToArray());
        }

        [Fact]
        public void SaleLinesReadFromSalesJoinItemsInBaseThroughAttach()
        {
            RetailBLL bll = new RetailBLL();
            bll.InsertRetail(NewSale("RS0100000002"), null);

            // RetailEntry lives in the Sales file, Item and Unit in the Base file (wxbase.).
            RetailEntry line = Assert.Single(bll.GetRetailEntryList("RS0100000002"));
            Assert.Equal(MasterData.ItemName, line.ItemName);
            Assert.Equal("kg", line.UnitName);
            Assert.Equal(3, line.ActualQty);
        }

        [Fact]
        public void CashierSaleSum_CountsTheSalesOfTheFirstDayOfTheRange()
        {
            TestDb.ExecBase("insert into Branch(Id,Name) values('07','Store 7'); insert into Operator(Id,Name,Status,BranchId) values('1007','Bea','1','07')");
            Retail sale = NewSale("RS0700000001");
            sale.BranchId = sale.OperBranchId = "07";
            sale.OperId = "1007";
            new RetailBLL().InsertRetail(sale, null);

            // 收银员销售汇总 asks for one day as RetailStatistic passes it: 00:00:00 to 23:59:59
            System.Data.DataTable sum = new RetailBLL().GetSaleSum("1007", "2024-05-01 00:00:00", "2024-05-01 23:59:59", "07");
            Assert.Equal(7.5, System.Convert.ToDouble(Assert.Single(sum.Rows.Cast<System.Data.DataRow>())["SalesAmt"]));
        }
    }
}

using System.Collections.Generic;
using System.Data;
using System.Linq;
using DorraVik;
using JalnoVo;
using Xunit;

namespace DataLayer.Tests
{
    [Collection("pos databases")]
    public class ReportsSweepTests
    {
        public ReportsSweepTests(PosDatabases db) { MasterData.Ensure(); }

        [Fact]
        public void CashierSaleSum_CountsTheSalesOfTheFirstDayOfTheRange()
        {
            TestDb.ExecBase("insert into Branch(Id,Name) values('07','Store 7'); insert into Operator(Id,Name,Status,BranchId) values('1007','Bea','1','07')");
            new RetailBLL().InsertRetail(new Retail
            {
                Id = "RS0700000001", Type = "RS", BranchId = "07", SellWay = "A", Amount = 5, BusinessDate = "2024-05-03",
                OperId = "1007", OperDate = "2024-05-03 10:00:00", OperBranchId = "07", PosId = "07", DutyTime = "2024-05-03",
                RetailEntryList = new List<RetailEntry> { new RetailEntry { Sequence = 1, ItemId = MasterData.ItemId, BarCode = MasterData.Barcode, ActualQty = 2, OriginalPrice = 2.5, ActualPrice = 2.5, SubAmt = 5, PromotionFlag = "0", InvoiceFlag = "0", UnitFactor = 1 } },
                RetailPayList = new List<RetailPay> { new RetailPay { Sequence = 1, SellWay = "A", PayWay = "A", CoinId = "RMB", ExchangeRate = 1, PayAmt = 5 } }
            }, null);

            // 收银员销售汇总 asks for one day as RetailStatistic passes it: 00:00:00 to 23:59:59
            DataTable sum = new RetailBLL().GetSaleSum("1007", "2024-05-03 00:00:00", "2024-05-03 23:59:59", "07");
            Assert.Equal(5.0, System.Convert.ToDouble(Assert.Single(sum.Rows.Cast<DataRow>())["SalesAmt"]));
        }
    }
}

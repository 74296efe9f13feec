using System;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using DorraVik;
using Xunit;

namespace DataLayer.Tests
{
    [Collection("pos databases")]
    public class PriceTagTests
    {
        public PriceTagTests(PosDatabases db) { }

        [Fact]
        public void PriceTags_ShowEachItemsBranchSpecialPrice()
        {
            TestDb.ExecBase("insert into Unit(Id,Name) values('U2','pcs'); insert into ItemCls(Id,Name,ParentId) values('L1','Fruit','')");
            TestDb.ExecBase(@"insert into Item(Id,Barcode,Name,UnitId,RetailPrice,VipPrice,ItemStatus,ParentId,ItemClsId) values('100011','6900000000119','Plum','U2',2,2,'0','','L1');
                              insert into Item(Id,Barcode,Name,UnitId,RetailPrice,VipPrice,ItemStatus,ParentId,ItemClsId) values('100012','6900000000126','Kiwi','U2',5,5,'0','','L1')");
            // Two special-price sheets for this branch only, one item each.
            foreach (string[] p in new[] { new[] { "PL11", "100011", "1.5", "2024-01-01" }, new[] { "PL12", "100012", "3.5", "2024-02-01" } })
            {
                TestDb.ExecBase(@"insert into Promotion(Id,PromotionFun,BranchFlag,BranchId,BeginDate,EndDate,PromotionFlag,BeginTime,EndTime,EffectFlag,ApproveFlag,OperDate)
                                  values(@Id,'6','1',',01,','2000-01-01 00:00:00','2099-12-31 00:00:00','0','0000','2359','1','1',@OperDate)",
                    new SQLiteParameter("@Id", p[0]), new SQLiteParameter("@OperDate", p[3]));
                TestDb.ExecBase("insert into PromotionEntry(SheetId,ItemId,PromotionPrice,EffectFlag) values(@Id,@ItemId,@Price,'1')",
                    new SQLiteParameter("@Id", p[0]), new SQLiteParameter("@ItemId", p[1]), new SQLiteParameter("@Price", p[2]));
            }

            DataTable tags = new ItemBLL().GetSheetBarcodePrintData("'100011','100012'", "01");
            Assert.Equal(new[] { "100011:1.5:1.5", "100012:3.5:3.5" },
                tags.Rows.Cast<DataRow>().Select(r => r["item_no"] + ":" + Convert.ToDouble(r["spec_price"]) + ":" + Convert.ToDouble(r["vipspec_price"])).OrderBy(x => x).ToArray());
        }
    }
}

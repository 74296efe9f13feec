using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using DorraVik;
using JalnoVo;
using MiraRen;
using Xunit;

namespace DataLayer.Tests
{
    [Collection("pos databases")]
    public class ItemAndPromotionTests
    {
        public ItemAndPromotionTests(PosDatabases db)
        {
            MasterData.Ensure();
            CacheInfo.LoadCacheItemList("01", 0, "");
        }

        [Fact]
        public void ItemIsFoundByBarcodeAndByItsFreshFoodCode()
        {
            ItemBLL bll = new ItemBLL();
            Assert.Contains(MasterData.ItemId, bll.SelectItemList(MasterData.Barcode, "0", true, false));
            // Mnemonic code search limited to fresh items (the scale's fresh-food code).
            Assert.Contains(MasterData.ItemId, bll.SelectItemList(MasterData.FreshCode, "1", true, false, "", false, true));
            Assert.Empty(bll.SelectItemList(MasterData.FreshCode, "0", true, false, "", false, true));
        }

        [Fact]
        public void SyncedItemChangeAndDeleteReachTheBarcodeUnitList()
        {
            // A sync batch changes an item's price, then deletes it; the item pickers that list
            // barcode units read ItemBarcodeList.
            TestDb.ExecBase("insert into Item(Id,Barcode,Name,UnitId,RetailPrice,ItemStatus,ParentId,ItemClsId) values('100014','6900000000140','Plum','U1',3,'0','','01')");
            CacheInfo.LoadCacheItemList("01", 0, "");
            TestDb.ExecBase("update Item set RetailPrice=4 where Id='100014'");

            CacheInfo.RefreshItemList(new List<Item> { new Item { Id = "100014", Func = "A" } }, "01", 0);
            Assert.Equal(4, new ItemDAO().ListByCls("", true, false).Single(i => i.Id == "100014").RetailPrice);
            CacheInfo.RefreshItemList(new List<Item> { new Item { Id = "100014", Func = "D" } }, "01", 0);
            Assert.DoesNotContain(new ItemDAO().ListByCls("", true, false), i => i.Id == "100014");
        }

        [Fact]
        public void PromotionPriceComesFromTheActiveSpecialPriceSheet()
        {
            TestDb.ExecBase(@"insert into Promotion(Id,PromotionFun,BranchId,BeginDate,EndDate,PromotionFlag,PromotionDayType,WeekdayStr,BeginTime,EndTime,EffectFlag,ApproveFlag,ApproveDate)
                              values('PS01','6','','2000-01-01 00:00:00','2099-12-31 00:00:00','0','0','1111111','0000','2359',1,1,'2024-01-01')");
            TestDb.ExecBase("insert into PromotionEntry(SheetId,ItemId,PromotionPrice,EffectFlag) values('PS01',@ItemId,1.99,'1')",
                new SQLiteParameter("@ItemId", MasterData.ItemId));

            PromotionBLL bll = new PromotionBLL();
            Assert.Equal(1.99, bll.GetItemPS("01", MasterData.ItemId, 2.5));
            Assert.Equal(0, bll.GetItemPS("01", "999999", 2.5));
        }

        [Fact]
        public void SpecialPriceOnDaysOfTheMonth_AppliesOnThoseDays()
        {
            int today = DateTime.Now.Day, other = today % 28 + 1;
            TestDb.ExecBase("insert into Item(Id,Barcode,Name,UnitId,RetailPrice,ItemStatus,ParentId,ItemClsId) values('100013','6900000000133','Pear','U1',3,'0','','01')");
            TestDb.ExecBase(@"insert into Promotion(Id,PromotionFun,BranchId,BeginDate,EndDate,PromotionFlag,PromotionDayType,PromotionDayStr,WeekdayStr,BeginTime,EndTime,EffectFlag,ApproveFlag,ApproveDate)
                              values('PS13','6','','2000-01-01 00:00:00','2099-12-31 00:00:00','0','1',@Days,'0000000','0000','2359',1,1,'2024-01-01')",
                new SQLiteParameter("@Days", other + "," + today));
            TestDb.ExecBase("insert into PromotionEntry(SheetId,ItemId,PromotionPrice,EffectFlag) values('PS13','100013',2.2,'1')");

            Assert.Equal(2.2, new PromotionBLL().GetItemPS("01", "100013", 3));
        }
    }
}

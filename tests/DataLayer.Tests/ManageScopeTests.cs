using DorraVik;
using MiraRen;
using Xunit;

namespace DataLayer.Tests
{
    [Collection("pos databases")]
    public class ManageScopeTests
    {
        public ManageScopeTests(PosDatabases db) { MasterData.Ensure(); }

        [Fact]
        public void ItemWithNoParent_InTheBranchScope_IsCachedAndFound()
        {
            TestDb.ExecBase(@"insert into Branch(Id,Name,ManageScope) values('08','Store 8','S8'); insert into BranchManageScope(Id,Name,ManageFlag) values('S8','Scope 8','1');
                              insert into BranchManageScopeEntry(ScopeId,ItemId) values('S8','100014')");
            // The sync leaves ParentId NULL on an item that has no parent.
            TestDb.ExecBase("insert into Item(Id,Barcode,Name,UnitId,RetailPrice,ItemStatus,DisplayObsoleteFlag,ParentId,ItemClsId) values('100014','6900000000140','Lime','U1',1,'0','0',null,'01')");

            CacheInfo.LoadCacheItemList("08", 0, "S8");
            Assert.Contains(CacheInfo.ItemList, i => i.Id == "100014");
            CacheInfo.LoadCacheItemList("01", 0, "");
            Assert.Equal("100014", Assert.Single(new ItemBLL().SelectItem("08", "100014")).Id);
        }
    }
}

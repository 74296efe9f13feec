using System;
using System.Data.SQLite;
using MiraRen;

namespace DataLayer.Tests
{
    /// <summary>A few master-data rows in the Base file, written as the sync would leave them.</summary>
    public static class MasterData
    {
        public const string ItemId = "100001";
        public const string Barcode = "6901234567892";
        public const string ItemName = "Red apple";
        public const string FreshCode = "PGA";
        private static bool done;

        public static void Ensure()
        {
            if (done) return;
            done = true;
            TestDb.ExecBase("insert into Unit(Id,Name) values('U1','kg')");
            TestDb.ExecBase(@"insert into Item(Id,Barcode,Name,MnemonicCode,UnitId,RetailPrice,VipPrice,ItemStatus,StockFlag,FreshFlag,ValuationFlag,POSSalesFlag,DisplayObsoleteFlag,ParentId,ItemClsId)
                              values(@Id,@Barcode,@Name,@Code,'U1',2.5,2.3,'0','1','1','1','1','0','','01')",
                new SQLiteParameter("@Id", ItemId), new SQLiteParameter("@Barcode", Barcode),
                new SQLiteParameter("@Name", ItemName), new SQLiteParameter("@Code", FreshCode));
            TestDb.ExecBase("insert into ItemBarcode(ItemId,Barcode) values(@Id,@Barcode)",
                new SQLiteParameter("@Id", ItemId), new SQLiteParameter("@Barcode", Barcode));
        }
    }
}

/*
 * Creates the ItemBarcode table in the base database the first time this upgrade runs. On later
 * runs the sqlite_master count is above zero, so nothing is created again.
 */
using MiraRen;
namespace BelleLin
{
    public class Upgrade_V10_2016080101 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            // A count of zero means no schema entry in sqlite_master lists ItemBarcode as its
            // table.
            if (int.Parse(SQLiteHelper.ExecuteScalar_Base(@"Select count(1) From sqlite_master where tbl_name='ItemBarcode'").ToString()) <= 0)
            {
                var sql_ItemBarcode = @"
                     Create  TABLE MAIN.[ItemBarcode](
                             [FlowId] integer PRIMARY KEY NOT NULL
                            ,[ItemId] varchar(20)
                            ,[Barcode] varchar(16)
                    );";
                SQLiteHelper.ExecuteNonQuery_Base(sql_ItemBarcode);
            }
        }
    }
}

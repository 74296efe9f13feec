using MiraRen;

namespace BelleLin.Base
{
    public class Upgrade_V20_2020050103 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            // Filters on type 'table' so only an actual table counts.
            var count = int.Parse(SQLiteHelper.ExecuteScalar_Base(@"Select count(1) From sqlite_master where tbl_name='EvtatixItemMap' and type ='table'").ToString());
            if (count == 0)
            {
                // Maps each EvtatixItemId to a local ItemId; there is no key, so duplicate pairs are
                // allowed.
                SQLiteHelper.ExecuteNonQuery_Base(@" Create  TABLE MAIN.[EvtatixItemMap](
                             [EvtatixItemId] varchar(50) not null
                            ,[EvtatixItemName] varchar(100)  
                            ,[ItemId] varchar(50) not null 
                            ); ");
            }
        }
    }
}

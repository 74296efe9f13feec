/*
 * Creates the EvtatixItemMap table, mapping EvtatixItemId to ItemId with an optional name, when
 * sqlite_master has no table of that name. The base UpgradePos is not called.
 */
using MiraRen;

namespace BelleLin.Base
{
    public class Upgrade_V10_2018120501 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            //外卖商品对照表XddItemMap
            string sql = "Select count(1) From sqlite_master where tbl_name='EvtatixItemMap' and type ='table'";
            var ExistsBase = int.Parse(SQLiteHelper.ExecuteScalar_Base(sql).ToString()) > 0;
            if (!ExistsBase)
            {
                // No key or unique constraint is declared, so the same EvtatixItemId may map to
                // several ItemId rows.
                SQLiteHelper.ExecuteNonQuery_Base(@" Create  TABLE MAIN.[EvtatixItemMap](
                             [EvtatixItemId] varchar(50) not null
                            ,[EvtatixItemName] varchar(100)  
                            ,[ItemId] varchar(50) not null 
                            ); ");

            }
        }
    }

}

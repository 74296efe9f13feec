/*
 * Registers BulkItemEntry in ts_t_transtype_info and creates a BulkItemEntry table, each step
 * guarded separately, then calls the base upgrade.
 */
using MiraRen;
using System.Linq;
using System.Data.SQLite;

namespace BelleLin.Base
{
    public class Upgrade_V10_2019022801 : UpgradeHelperBase
    {
        //初始化系统 
        public override void UpgradePos(string version)
        {
            // INSERT ... SELECT ... WHERE NOT EXISTS does the presence check and the insert in one
            // statement. This row stores NULL for lastdate and lasttime and a numeric -1 for
            // maxFlowId.
            SQLiteHelper.ExecuteNonQuery_Base(@"INSERT INTO ts_t_transtype_info(name, funname, laststatus, lastcount, lastdate, lasttime, maxFlowId) 
				            select '散装商品成分', 'BulkItemEntry', 0, 0, NULL, NULL, -1
                            where not exists(select * from ts_t_transtype_info where funname='BulkItemEntry');");

            int existTable = int.Parse((SQLiteHelper.ExecuteScalar_Base("Select count(1) From sqlite_master where tbl_name='BulkItemEntry' and type ='table'")).ToString());
            if (existTable <= 0)
            {
                // The table has no primary key, so more than one row can share the same FlowId.
                SQLiteHelper.ExecuteNonQuery_Base(@"
                create table BulkItemEntry(
                    FlowId numeric(16,0) not null,
                    BulkItemId varchar(20) not null,
                    ItemId varchar(20) not null
                );");
            }
           
            base.UpgradePos(version);
        }
    }
}

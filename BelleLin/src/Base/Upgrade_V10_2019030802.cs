/*
 * Creates the VipClsDiscount table when sqlite_master lists no table of that name, then calls the
 * base upgrade.
 */
using System.Data.SQLite;
using MiraRen;

namespace BelleLin.Base
{
    public class Upgrade_V10_2019030802 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        { 
            // Only entries of type 'table' are counted, so an index or view with the same name
            // does not block creation.
            int existTable = int.Parse((SQLiteHelper.ExecuteScalar_Base("Select count(1) From sqlite_master where tbl_name='VipClsDiscount' and type ='table'")).ToString());
            if (existTable <= 0)
            {
                // All four columns are NOT NULL and none is a primary key, so rows that share a
                // FlowId are accepted.
                SQLiteHelper.ExecuteNonQuery_Base(@"
                create table VipClsDiscount(
                    FlowId numeric(16,0) not null,
                    VipClsId varchar(20) not null,
                    ClsOrBranId varchar(20) not null,
                    Discount numeric(5,4) not null
                );");
            }
            base.UpgradePos(version);
        }
    }
}

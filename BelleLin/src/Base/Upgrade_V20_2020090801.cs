/*
 * Creates the PromotionRulesEntry table when sqlite_master lists no table of that name, then
 * passes control to the base upgrade; once the table exists, a rerun changes nothing.
 */
using MiraRen;

namespace BelleLin.Base
{
    public class Upgrade_V20_2020090801 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            // The scalar count is parsed through its string form, and the type='table' filter
            // keeps an index or view with the same tbl_name from being counted.
            int Count = int.Parse(SQLiteHelper.ExecuteScalar_Base("Select count(1) From sqlite_master where tbl_name='PromotionRulesEntry' and type ='table'").ToString());
            if (Count <= 0)
            {
                // SQLite treats the sizes in these declarations as type affinity only and does not
                // enforce them as limits.
                SQLiteHelper.ExecuteNonQuery_Base(@" create table PromotionRulesEntry
	                        (
		                        FlowId numeric(16,0) not null,
		                        SheetId char(16) not null,
		                        Sequence smallint not null,
		                        ItemCount numeric(12,3) null default 0,
		                        Discount numeric(2,1) null default 0,
		                        Amt numeric(12,2) null default 0,
		                        Count int null default 0,
		                        Remark varchar(100),
		                        SheetAmt numeric(14,2) not null default(0)
	                        );");
            }
            base.UpgradePos(version);

        }
    }
}

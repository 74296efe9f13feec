/*
 * Creates the PromotionRulesEntry and SheetVipClsGrant tables in the base database in one batch,
 * gated only on PromotionRulesEntry being absent.
 */
using MiraRen;

namespace BelleLin
{
    public class Upgrade_V10_2019012201 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            //促销规则条件分录
            string strSql = "Select count(1) From sqlite_master where tbl_name='PromotionRulesEntry' and type ='table'";
            // type ='table' ignores indexes whose tbl_name is PromotionRulesEntry, so only the
            // table itself counts.
            var blnResult = int.Parse(SQLiteHelper.ExecuteScalar_Base(strSql).ToString()) > 0;
            if (!blnResult)
            {
                // Both CREATE statements are sent in one string. If PromotionRulesEntry already
                // exists, SheetVipClsGrant is neither checked nor created here. Neither statement
                // uses IF NOT EXISTS, so an existing SheetVipClsGrant makes the second statement
                // fail. Neither table has a primary key.
                SQLiteHelper.ExecuteNonQuery_Base(@"create table PromotionRulesEntry
	                                                (
		                                                FlowId numeric(16,0) not null,
		                                                SheetId char(16) not null,
		                                                Sequence smallint not null,
		                                                ItemCount int null default 0,
		                                                Discount numeric(2,1) null default 0,
		                                                Amt numeric(12,2) null default 0,
		                                                Count int null default 0,
		                                                Remark varchar(100)
		
	                                                );
                                                     create table SheetVipClsGrant
	                                                (
		                                                SheetId char(16) not null,
		                                                SheetType char(2) not null,
		                                                VipClsId varchar(20) not null
	                                                );
                                                    ");
            }

        }

    }
}

/*
 * Creates the PromotionOutsideItem table, keyed by FlowId, when sqlite_master lists nothing under
 * that table name.
 */
using MiraRen;

namespace BelleLin.Base
{
    class Upgrade_V11_2019120101:UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            ///促销方案的附件商品
            var count = int.Parse(SQLiteHelper.ExecuteScalar_Base(@"Select count(1) From sqlite_master where tbl_name='PromotionOutsideItem'").ToString());
            // The query matches tbl_name without a type filter, so any index or trigger recorded
            // against PromotionOutsideItem also counts and skips creation.
            if (count == 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base(@"
                  CREATE TABLE PromotionOutsideItem (
                            [FlowId] numeric(16,0) PRIMARY KEY NOT NULL,
                            [SheetId] [CHAR](16) NOT NULL,
                            [Sequence] [SMALLINT] NOT NULL,
	                        [ItemId] [CHAR](20) NOT NULL,
                            [Barcode] [varchar](20) not NULL
                      );  ");
            }
        }
    }
}

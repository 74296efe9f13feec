/*
 * Creates lookup indexes on Promotion.Id and PromotionEntry.SheetId in the _Base database when
 * they are not already listed in sqlite_master, then runs the base upgrade.
 */
namespace BelleLin.Base
{
    using MiraRen;

    public class Upgrade_V20_2022080501 : UpgradeHelperBase
    {
        /// <summary>
        /// Pos前台数据库升级操作
        /// </summary>
        public override void UpgradePos(string version)
        {
            // The index is looked up by its name, owning table and type, so only idx_id on
            // Promotion counts as present.
            string sqlindex = @"select * from sqlite_master WHERE name ='idx_id' and tbl_name ='Promotion' and type ='index' ";

            if (SQLiteHelper.ExecuteDataSet_Base(sqlindex).Tables[0].Rows.Count == 0)
            {
                // Lookups of promotions by Id can then use the index.
                SQLiteHelper.ExecuteNonQuery_Base(@"create index idx_id on Promotion(Id); ");
            }

            string sqlindex2 = @"select * from sqlite_master WHERE name ='idx_sheetid' and tbl_name ='PromotionEntry' and type ='index' ";

            if (SQLiteHelper.ExecuteDataSet_Base(sqlindex2).Tables[0].Rows.Count == 0)
            {
                // Same check-then-create step as above, for SheetId on PromotionEntry.
                SQLiteHelper.ExecuteNonQuery_Base(@"create index idx_sheetid on PromotionEntry(SheetId); ");
            }

            base.UpgradePos(version);
        }
    }
}

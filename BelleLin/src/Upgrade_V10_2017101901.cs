/*
 * Creates the non-unique index ItemIdIndex on PromotionEntry(ItemId) in the base database when no
 * index of that name exists, then runs the base upgrade.
 */
using MiraRen;

namespace BelleLin
{
    public class Upgrade_V10_2017101901 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            //添加promotionentry索引
            string strSql = "Select count(1) From sqlite_master where name='ItemIdIndex' and type ='index'";
            var blnResult = int.Parse(SQLiteHelper.ExecuteScalar_Base(strSql).ToString()) > 0;
            if (!blnResult)
            {
                // Because the index is non-unique, it builds even when several entries share an
                // ItemId.
                SQLiteHelper.ExecuteNonQuery_Base(@"CREATE INDEX ItemIdIndex ON PromotionEntry (ItemId); ");
            }

            base.UpgradePos(version);
        }
    }
}

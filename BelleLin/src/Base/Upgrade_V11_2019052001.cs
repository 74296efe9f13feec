/*
 * Creates the ItemIdIndex index on PromotionEntry.ItemId if sqlite_master has no index of that
 * name, then runs the base upgrade step.
 */
using MiraRen;

namespace BelleLin.Base
{
    /// <summary>
    /// 销售方案增加商品索引
    /// </summary>
    public class Upgrade_V11_2019052001 : UpgradeHelperBase
    {
        /// <summary>
        /// 升级POS促销方案商品索引
        /// </summary>
        /// <param name="version">版本：如果为空，则不需要做升级检测</param>
        public override void UpgradePos(string version)
        {
            // The lookup is by index name only, so an index named ItemIdIndex on any table also
            // skips creation.
            var count =int.Parse(SQLiteHelper.ExecuteScalar_Base(@"Select count(1) From sqlite_master where name='ItemIdIndex' and type ='index'").ToString());
            if (count<= 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base(@"CREATE INDEX ItemIdIndex ON PromotionEntry (ItemId); ");
            }
            base.UpgradePos(version);
        }
    }
}

/*
 * Adds a POSAdjustPriceFlag column to Item in the _Base database if table_info lacks it. The
 * override ends without calling base.UpgradePos.
 */
namespace BelleLin.Base
{
    using System;
    using System.Data;
    using System.Linq;
    using MiraRen;

    internal class Upgrade_V20_2022041301 : UpgradeHelperBase
    {
        /// <summary>
        /// Pos前台数据库升级操作
        /// </summary>
        public override void UpgradePos(string version)
        {
            // An empty result means Item does not exist, so nothing is altered.
            DataSet dataset = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('Item');");
            if (dataset.Tables[0].Rows.Count > 0)
            {
                var query = (from t in dataset.Tables[0].Rows.Cast<DataRow>()
                             where t["name"].ToString().ToLower() == "POSAdjustPriceFlag".ToLower()
                             select t);
                if (query.Count() == 0)
                {
                    // SQLite lets ALTER TABLE add a NOT NULL column only when it has a non-null
                    // default, so DEFAULT('1') is required. Every existing item row then reads
                    // '1'.
                    SQLiteHelper.ExecuteNonQuery_Base(@"alter table Item add column POSAdjustPriceFlag char(1) NOT NULL DEFAULT('1') ;");
                }
            }
        }
    }
}

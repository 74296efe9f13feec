/*
 * Ensures RetailEntry in the _Sale database has a PromotionModel column, using a table_info check
 * before adding it, and then runs the base upgrade.
 */
namespace BelleLin.Base
{
    using System;
    using System.Data;
    using System.Linq;
    using MiraRen;

    internal class Upgrade_V20_2020082901 : UpgradeHelperSale
    {
        /// <summary>
        /// Pos前台数据库升级操作
        /// </summary>
        public override void UpgradePos(string version)
        {
            // An empty result means RetailEntry is missing, and the column step is skipped.
            DataSet dataset = SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('RetailEntry');");
            if (dataset.Tables[0].Rows.Count > 0)
            {
                // Lower-casing both sides makes the match ignore case.
                var count = (from t in dataset.Tables[0].Rows.Cast<DataRow>()
                             where t["name"].ToString().ToLower() == "PromotionModel".ToLower()
                             select t).Count();

                if (count == 0)
                {
                    // No default is given, so existing rows hold NULL in the new column.
                    SQLiteHelper.ExecuteNonQuery_Sale(" alter table RetailEntry add column PromotionModel varchar(10); ");
                }
            }

            base.UpgradePos(version);
        }
    }
}

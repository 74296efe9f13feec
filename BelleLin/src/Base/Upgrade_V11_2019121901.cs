/*
 * Adds a SheetSource column to the Retail table in the database reached through the _Sale helpers,
 * unless that column already exists, then runs the base upgrade.
 */
namespace BelleLin.Base
{
    using System;
    using System.Data;
    using System.Linq;
    using MiraRen;

    /// <summary>
    /// 12月批发进销存版本数据库升级1
    /// </summary>
    internal class Upgrade_V11_2019121901 : UpgradeHelperSale
    {
        /// <summary>
        /// Pos前台数据库升级操作
        /// </summary>
        public override void UpgradePos(string version)
        {
            DataSet dataset = SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('Retail');");
            if (dataset.Tables[0].Rows.Count > 0)
            {
                // Names are compared lower-cased, which matches SQLite's case-insensitive column
                // names.
                var count = (from t in dataset.Tables[0].Rows.Cast<DataRow>()
                             where t["name"].ToString().ToLower() == "SheetSource".ToLower()
                             select t).Count();

                if (count == 0)
                {
                    // Existing rows receive the default '0' for the new column.
                    SQLiteHelper.ExecuteNonQuery_Sale(" alter table Retail add column SheetSource char(1)  null default('0'); ");
                }
            }

            base.UpgradePos(version);
        }
    }
}

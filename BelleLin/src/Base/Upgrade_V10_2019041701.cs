/*
 * Adds an IntegralFlag column, defaulting to '1', to the ItemCls and ItemBrand tables when each
 * exists and lacks it, then runs the base upgrade step. Each table is checked on its own, so one
 * that already has the column does not block the other.
 */
using MiraRen;
using System;
using System.Linq;

namespace BelleLin.Base
{
    /// <summary>
    /// 升级pos商品表和商品类型
    /// </summary>
    public class Upgrade_V10_2019041701 : UpgradeHelperBase
    {
        /// <summary>
        /// 升级POS商品表和商品类型
        /// </summary>
        /// <param name="version"></param>
        public override void UpgradePos(string version)
        {
            string customerNumber = string.Empty;
            var nber_list = @"pragma table_info('ItemCls');";
            var ds = SQLiteHelper.ExecuteDataSet_Base(nber_list);
            if (ds.Tables[0].Rows.Count > 0)
            {
                // Both sides are lower-cased, so a stored column named integralflag also counts as
                // present.
                var count = ds.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "IntegralFlag".ToLower());
                if (count <= 0)
                {
                    // SQLite needs a non-null default when adding a NOT NULL column, so every
                    // existing row receives '1'.
                    SQLiteHelper.ExecuteNonQuery_Base(@" alter table ItemCls add column IntegralFlag varchar(1) not null default('1'); ");
                }
            }

            nber_list = @"pragma table_info('ItemBrand');";
            ds = SQLiteHelper.ExecuteDataSet_Base(nber_list);
            if (ds.Tables[0].Rows.Count > 0)
            {
                var count = ds.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "IntegralFlag".ToLower());
                if (count <= 0)
                {
                    SQLiteHelper.ExecuteNonQuery_Base(@" alter table ItemBrand add column IntegralFlag varchar(1) not null default('1'); ");
                }
            }

            base.UpgradePos(version);
        }
    }
}

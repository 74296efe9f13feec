/*
 * Adds a DiscountFlag char(1) column to FreshDiscountCode when that table exists and the column is
 * missing, then runs the base upgrade.
 */
using MiraRen;
using System;
using System.Linq;

namespace BelleLin.Base
{
    public class Upgrade_V20_2021011901 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            var ds = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('FreshDiscountCode');");
            if (ds.Tables[0].Rows.Count > 0)
            {
                if (!(ds.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "DiscountFlag".ToLower()) > 0))
                {
                    SQLiteHelper.ExecuteNonQuery_Base("alter table FreshDiscountCode add column DiscountFlag char(1);");
                }
            }
            base.UpgradePos(version);
        }
    }
}

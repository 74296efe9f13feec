/*
 * Adds an integer GroupNum column to PromotionEntry when the table exists and has no such column,
 * then runs the base upgrade.
 */
using MiraRen;
using System;
using System.Linq;

namespace BelleLin.Base
{
    public class Upgrade_V20_2020091501: UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            var ds = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('PromotionEntry');");
            if (ds.Tables[0].Rows.Count > 0)
            {
                if (!(ds.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "GroupNum".ToLower()) > 0))
                {
                    SQLiteHelper.ExecuteNonQuery_Base("alter table PromotionEntry add column GroupNum int; ");
                }
            }
            base.UpgradePos(version);
        }
 
    }
}

/*
 * Adds BulkItemFlag char(1) NOT NULL default '0' to Item when Item exists without it, then calls
 * the base upgrade.
 */
using System;
using System.Linq;
using MiraRen;
using System.Data;
using System.Data.SQLite;

namespace BelleLin.Base
{
    public class Upgrade_V10_2019030801 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            string isHave = string.Empty;
            DataSet ds = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('Item');");
            if (ds.Tables[0].Rows.Count > 0)
            {
                // Names are lowered on both sides, so a column stored as BULKITEMFLAG also counts
                // as present.
                if (ds.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "BulkItemFlag".ToLower()) <= 0)
                {
                    // The non-null default lets SQLite add a NOT NULL column to a table that
                    // already has rows, and existing items read '0'.
                    SQLiteHelper.ExecuteNonQuery_Base(" alter table Item add column BulkItemFlag char(1) not null default('0'); ");
                }
            }
            base.UpgradePos(version);
        }
    }
}

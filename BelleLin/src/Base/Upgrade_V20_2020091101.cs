/*
 * Adds an Enable char(1) column to ItemBarcodeUnit if the table exists without it, then calls the
 * base upgrade.
 */
using MiraRen;
using System;
using System.Linq;

namespace BelleLin.Base
{
    public class Upgrade_V20_2020091101 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            var ds = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('ItemBarcodeUnit');");
            if (ds.Tables[0].Rows.Count > 0)
            {
                // Both names are lowercased, so an existing column spelled ENABLE or enable counts
                // as present and the alter is skipped.
                if (!(ds.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "Enable".ToLower()) > 0))
                {
                    SQLiteHelper.ExecuteNonQuery_Base("alter table ItemBarcodeUnit add column Enable char(1); ");
                }
            }
            base.UpgradePos(version);
        }
    }
}

/*
 * Adds SaleFlag and CustomerName columns to PickBranchItem when the table exists and they are
 * missing, then runs the base upgrade.
 */
using MiraRen;
using System;
using System.Linq;

namespace BelleLin.Base
{
    public class Upgrade_V20_2021111301 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            System.Data.DataSet dsPickBranchItem = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('PickBranchItem');");

            if (dsPickBranchItem.Tables[0].Rows.Count > 0)
            {
                // Any with an OrdinalIgnoreCase comparison stops at the first match and treats
                // saleflag or SALEFLAG as present, which matches how SQLite treats column names.
                if (!dsPickBranchItem.Tables[0]
                    .Rows
                    .Cast<System.Data.DataRow>()
                    .Any(t => "SaleFlag".Equals(t["name"].ToString(), StringComparison.OrdinalIgnoreCase)))
                {
                    // Both new columns are nullable, so existing rows read NULL for them.
                    SQLiteHelper.ExecuteNonQuery_Base("ALTER TABLE PickBranchItem ADD COLUMN SaleFlag int; ");
                }

                if (!dsPickBranchItem.Tables[0]
                    .Rows
                    .Cast<System.Data.DataRow>()
                    .Any(t => "CustomerName".Equals(t["name"].ToString(), StringComparison.OrdinalIgnoreCase)))
                {
                    SQLiteHelper.ExecuteNonQuery_Base("ALTER TABLE PickBranchItem ADD COLUMN CustomerName varchar(100); ");
                }
            }

            base.UpgradePos(version);
        }
    }
}

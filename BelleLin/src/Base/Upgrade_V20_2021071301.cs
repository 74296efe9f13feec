/*
 * Adds a nullable Memo column to PickBranchItem when the table exists and lacks it, comparing
 * column names case-insensitively, then runs the base upgrade.
 */
using MiraRen;
using System;
using System.Linq;

namespace BelleLin.Base
{
    public class Upgrade_V20_2021071301 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            System.Data.DataSet dsPickBranchItem = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('PickBranchItem');");

            // An empty column list means the table is absent, and the step is skipped.
            if (dsPickBranchItem.Tables[0].Rows.Count > 0)
            {
                if (dsPickBranchItem.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "Memo".ToLower()) <= 0)
                {
                    SQLiteHelper.ExecuteNonQuery_Base("ALTER TABLE PickBranchItem ADD COLUMN Memo nvarchar(50); ");
                }
            }

            base.UpgradePos(version);
        }
    }
}

/*
 * Adds the VipJoinTimesPreDay and VipJoinTimesPreMonth integer columns, each defaulting to 0, to
 * the Promotion table when it exists and lacks them, then runs the base upgrade step.
 */
using MiraRen;
using System;
using System.Linq;

namespace BelleLin.Base
{
    class Upgrade_V11_2019121101 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            var customerNumber = string.Empty;
            var nber_list = @"pragma table_info('Promotion');";
            var ds = SQLiteHelper.ExecuteDataSet_Base(nber_list);
            // table_info yields no rows for a missing table, so nothing is added in that case.
            if (ds.Tables[0].Rows.Count > 0)
            {
                // Each column is tested on its own; if only one exists, only the other is added.
                var count = ds.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "VipJoinTimesPreDay".ToLower());
                if (count <= 0)
                {
                    // default(0) means promotions already stored read 0 rather than NULL for this
                    // column.
                    SQLiteHelper.ExecuteNonQuery_Base(@" alter table Promotion add column VipJoinTimesPreDay int default(0); ");
                }
                count = ds.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "VipJoinTimesPreMonth".ToLower());
                if (count <= 0)
                {
                    SQLiteHelper.ExecuteNonQuery_Base(@" alter table Promotion add column VipJoinTimesPreMonth int default(0); ");
                }
            }
            base.UpgradePos(version);
        }
    }
}

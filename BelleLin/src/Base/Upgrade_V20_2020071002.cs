/*
 * Adds a varchar(1) DeliveryFlag column to Branch when the table exists and lacks it, then runs
 * the base upgrade step.
 */
using MiraRen;
using System;
using System.Linq;

namespace BelleLin.Base
{
    class Upgrade_V20_2020071002 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            var customerNumber = string.Empty;
            var nber_list = @"pragma table_info('Branch');";
            var ds = SQLiteHelper.ExecuteDataSet_Base(nber_list);
            // No rows from table_info means Branch is missing, so nothing is altered.
            if (ds.Tables[0].Rows.Count > 0)
            {
                var count = ds.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "DeliveryFlag".ToLower());
                if (count <= 0)
                {
                    // Existing branches read NULL here, as no default is given.
                    SQLiteHelper.ExecuteNonQuery_Base(@" alter table Branch add column DeliveryFlag varchar(1); ");
                }
            }
            base.UpgradePos(version);
        }
    }
}

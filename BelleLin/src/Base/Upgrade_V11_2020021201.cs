/*
 * Adds a varchar(60) ActivityName column to Promotion when the table exists and has no column of
 * that name, then runs the base upgrade step.
 */
using MiraRen;
using System;
using System.Linq;

namespace BelleLin.Base
{
    class Upgrade_V11_2020021201 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            var customerNumber = string.Empty;
            var nber_list = @"pragma table_info('Promotion');";
            var ds = SQLiteHelper.ExecuteDataSet_Base(nber_list);
            if (ds.Tables[0].Rows.Count > 0)
            {
                // The lower-cased comparison treats activityname and ACTIVITYNAME as the same
                // column.
                var count = ds.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "ActivityName".ToLower());
                if (count <= 0)
                {
                    // Existing promotions read NULL here, since no default is set.
                    SQLiteHelper.ExecuteNonQuery_Base(@" alter table Promotion add column ActivityName varchar(60); ");
                }
            }
            base.UpgradePos(version);
        }
    }
}

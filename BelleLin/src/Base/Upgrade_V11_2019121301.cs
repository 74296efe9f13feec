/*
 * Adds RequestBeginTime and RequestEndTime varchar(4) columns to Branch when the table exists and
 * lacks them, then runs the base upgrade step.
 */
using MiraRen;
using System;
using System.Linq;

namespace BelleLin.Base
{
    class Upgrade_V11_2019121301 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            var customerNumber = string.Empty;
            var nber_list = @"pragma table_info('Branch');";
            var ds = SQLiteHelper.ExecuteDataSet_Base(nber_list);
            // No rows from table_info means Branch is missing, so both columns are skipped.
            if (ds.Tables[0].Rows.Count > 0)
            {
                var count = ds.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "RequestBeginTime".ToLower());
                if (count <= 0)
                {
                    // No default is given, so existing branches hold NULL in both new columns.
                    SQLiteHelper.ExecuteNonQuery_Base(@" alter table Branch add column RequestBeginTime varchar(4); ");
                }
                // Checked separately, so a database that already has only RequestBeginTime still
                // receives RequestEndTime.
                count = ds.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "RequestEndTime".ToLower());
                if (count <= 0)
                {
                    SQLiteHelper.ExecuteNonQuery_Base(@" alter table Branch add column RequestEndTime varchar(4); ");
                }
            }
            base.UpgradePos(version);
        }
    }
}

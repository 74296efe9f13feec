/*
 * Adds a PayCompletedType char(1) column to ZFBRetailEntry when the table exists without it, then
 * fills that column for the rows already there.
 */
using System;
using System.Linq;
using MiraRen;
using System.Data.SQLite;
using System.Data;

namespace BelleLin
{
    public class Upgrade_V10_2016041901 : UpgradeHelperSale
    {
        public override void UpgradePos(string version)
        {
            DataSet ds1 = ExecuteDataSet_Sale("pragma table_info('ZFBRetailEntry');");
            if (ds1.Tables[0].Rows.Count > 0)
            {
                var t1 = ds1.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "PayCompletedType".ToLower());
                if (t1 <= 0)
                {
                    ExecuteNonQuery_Sale(@"  alter table ZFBRetailEntry add PayCompletedType char(1) ;  ");
                    // This runs only right after the column is added, so every older row, which
                    // holds null there, gets '1'; ifnull also covers empty strings.
                    ExecuteNonQuery_Sale(@" update ZFBRetailEntry set PayCompletedType = '1' where ifnull(PayCompletedType,'')=''  ");
                }
            }
        }
    }
}

/*
 * Adds a UniquenessStr varchar(40) column to the Retail table only when the table exists and has
 * no such column.
 */
using System;
using System.Linq;
using MiraRen;
using System.Data.SQLite;
using System.Data;

namespace BelleLin
{
    internal class Upgrade_V10_2016062901 : UpgradeHelperSale
    {
        public override void UpgradePos(string version)
        {
            DataSet ds1 = ExecuteDataSet_Sale("pragma table_info('Retail');");
            if (ds1.Tables[0].Rows.Count > 0)
            {
                // Lowercasing both names makes the presence check case-insensitive.
                var t1 = ds1.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "UniquenessStr".ToLower());
                if (t1 <= 0)
                {
                    ExecuteNonQuery_Sale(@"  alter table Retail add UniquenessStr varchar(40) ;  ");
                }
            }
        }
    }
}

/*
 * Adds a PayAmt numeric(14,2) column to ZFBRetailEntry only when that table exists and lacks the
 * column, so running it again changes nothing.
 */
using System;
using System.Linq;
using MiraRen;
using System.Data.SQLite;
using System.Data;

namespace BelleLin
{
    public class Upgrade_V10_2016032901 : UpgradeHelperSale
    {
        public override void UpgradePos(string version)
        {
            DataSet ds1 = ExecuteDataSet_Sale("pragma table_info('ZFBRetailEntry');");
            if (ds1.Tables[0].Rows.Count > 0)
            {
                // Both names are lowercased, so an existing "payamt" also counts as present.
                var t1 = ds1.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "PayAmt".ToLower());
                if (t1 <= 0)
                {
                    ExecuteNonQuery_Sale(@"  alter table ZFBRetailEntry add PayAmt numeric(14,2) ;  ");
                }
            }
        }
    }
}

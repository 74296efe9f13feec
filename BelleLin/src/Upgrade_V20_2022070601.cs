/*
 * Adds YsDiscountReturnAmt, a numeric(14,2) column, to RetailEntry in the sale database when the
 * table exists and has no column of that name, compared case-insensitively.
 */
using System;
using System.Linq;
using System.Data.SQLite;
using System.Data;
using MiraRen;

namespace BelleLin
{
    public class Upgrade_V20_2022070601 : UpgradeHelperSale
    {   
        public override void UpgradePos(string version)
        {
            DataSet ds = SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('RetailEntry');");
            if (ds.Tables[0].Rows.Count > 0)
            {
                if (ds.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "YsDiscountReturnAmt".ToLower()) <= 0)
                {
                    SQLiteHelper.ExecuteNonQuery_Sale("  alter table RetailEntry add YsDiscountReturnAmt numeric(14,2);  ");
                }
            }
        }
    }
}

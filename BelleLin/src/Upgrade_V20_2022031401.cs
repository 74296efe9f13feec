/*
 * Adds a WXOpenId column to Retail in the sale database, once: the step does nothing when Retail
 * is absent or already has that column in any letter case.
 */
using System;
using System.Linq;
using System.Data.SQLite;
using System.Data;
using MiraRen;

namespace BelleLin
{
    public class Upgrade_V20_2022031401 : UpgradeHelperSale
    {   
        public override void UpgradePos(string version)
        {
            DataSet ds = SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('Retail');");
            if (ds.Tables[0].Rows.Count > 0)
            {
                if (ds.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "WXOpenId".ToLower()) <= 0)
                {
                    SQLiteHelper.ExecuteNonQuery_Sale("  alter table Retail add WXOpenId VARCHAR(50);  ");
                }
            }
        }
    }
}

/*
 * Adds a nullable SortingMan char(1) column to Operator when Operator exists without it, then
 * calls the base upgrade with the same version.
 */
using System;
using System.Linq;
using MiraRen;
using System.Data;
using System.Data.SQLite;

namespace BelleLin.Base
{
    /// <summary>
    ///拣货员拣货标志
    /// </summary>
    public class Upgrade_V10_2019012901 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            string isHave = string.Empty;    
             DataSet ds = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('Operator');"); 
             if (ds.Tables[0].Rows.Count > 0)
             {
                 if (ds.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "SortingMan".ToLower()) <= 0)
                 {
                     // With no default, existing operators read NULL in this column until the flag
                     // is set.
                     SQLiteHelper.ExecuteNonQuery_Base(" alter table Operator add column SortingMan char(1) null; ");
                 }
             } 
             base.UpgradePos(version);
        }

    }
}

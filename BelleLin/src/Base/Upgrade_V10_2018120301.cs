/*
 * Adds RoundFlag to Payment as char(1) NOT NULL default '1' when Payment exists without it, then
 * calls the base upgrade.
 */
using MiraRen;
using System;
using System.Linq;
using System.Data.SQLite;
using System.Data;

namespace BelleLin.Base
{
   internal class Upgrade_V10_2018120301:UpgradeHelperBase
    {
       public override void UpgradePos(string version)
       {
           string isHave = string.Empty;    
             DataSet ds = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('Payment');"); 
             if (ds.Tables[0].Rows.Count > 0)
             {
                 if (ds.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "RoundFlag".ToLower()) <= 0)
                 {
                     // SQLite accepts an added NOT NULL column only when it has a non-null
                     // default, and existing Payment rows then read RoundFlag as '1'.
                     SQLiteHelper.ExecuteNonQuery_Base(" alter table Payment add column RoundFlag char(1) not null default('1') ; ");
                 }
             } 
             base.UpgradePos(version);
       }
     
    }
}

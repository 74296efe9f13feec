/*
 * Adds an Integral column to Payment, char(1) NOT NULL default '0', when Payment exists without
 * it, then calls the base upgrade.
 */
using MiraRen;
using System;
using System.Linq;
using System.Data.SQLite;
using System.Data;

namespace BelleLin.Base
{
   internal class Upgrade_V10_2018122001:UpgradeHelperBase
    {
       public override void UpgradePos(string version)
       {
           string isHave = string.Empty;    
             DataSet ds = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('Payment');"); 
             if (ds.Tables[0].Rows.Count > 0)
             {
                 // Names are lowered on both sides, so a column stored as integral or INTEGRAL
                 // counts as present.
                 if (ds.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "Integral".ToLower()) <= 0)
                 {
                     // The NOT NULL column needs this default, and every existing payment row
                     // reads Integral as '0' after the change.
                     SQLiteHelper.ExecuteNonQuery_Base(" alter table Payment add column Integral char(1) not null default('0') ; ");
                 }
             } 
             base.UpgradePos(version);
       }
     
    }
}

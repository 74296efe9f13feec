/*
 * Adds BatchMGTFlag char(1) NOT NULL default '0' to Item when Item exists without it, then calls
 * the base upgrade.
 */
using MiraRen;
using System;
using System.Linq;
using System.Data;
using System.Data.SQLite;
namespace BelleLin.Base
{
    public class Upgrade_V10_2019031101 : UpgradeHelperBase
    {  
       public override void UpgradePos(string version)
       {
           string isHave = string.Empty;    
             DataSet ds = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('Item');"); 
             if (ds.Tables[0].Rows.Count > 0)
             {
                 if (ds.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "BatchMGTFlag".ToLower()) <= 0)
                 {
                     // Existing items read BatchMGTFlag as '0'; the default is what lets SQLite
                     // accept a NOT NULL column on a table that already has rows.
                     SQLiteHelper.ExecuteNonQuery_Base(" alter table Item add column BatchMGTFlag char(1) not null default('0'); ");
                 }
             } 
             base.UpgradePos(version);
       } 
     
    }
}

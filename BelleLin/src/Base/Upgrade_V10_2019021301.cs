/*
 * Adds PosSalesFlag char(1) NOT NULL default '1' to Item when Item exists without it, then calls
 * the base upgrade.
 */
using MiraRen;
using System;
using System.Linq;
using System.Data.SQLite;
using System.Data;

namespace BelleLin.Base
{
   internal class Upgrade_V10_2019021301:UpgradeHelperBase
    { 

       /// <summary>
       /// V10_2019021301
       /// </summary>
       /// <param name="version"></param>
       public override void UpgradePos(string version)
       {
           string isHave = string.Empty;    
             DataSet ds = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('Item');"); 
             if (ds.Tables[0].Rows.Count > 0)
             {
                 if (ds.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "PosSalesFlag".ToLower()) <= 0)
                 {
                     // SQLite needs the non-null default to add a NOT NULL column, and every
                     // existing item then reads PosSalesFlag as '1'.
                     SQLiteHelper.ExecuteNonQuery_Base("  alter table Item add PosSalesFlag char(1) NOT NULL DEFAULT('1') ;");
                 }
             } 
             base.UpgradePos(version);
       } 
     
    }
}

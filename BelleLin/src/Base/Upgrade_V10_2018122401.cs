/*
 * Adds an int Integral column with default 0 to PromotionEntry when that table exists without it,
 * then calls the base upgrade.
 */
using MiraRen;
using System;
using System.Linq;
using System.Data.SQLite;
using System.Data;

namespace BelleLin.Base
{
   public class Upgrade_V10_2018122401:UpgradeHelperBase
    {
       public override void UpgradePos(string version)
       {
           string isHave = string.Empty;    
             DataSet ds = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('PromotionEntry');"); 
             if (ds.Tables[0].Rows.Count > 0)
             {
                 if (ds.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "Integral".ToLower()) <= 0)
                 {
                     // The column accepts NULL, but rows that exist when it is added read 0 from
                     // the default rather than NULL.
                     SQLiteHelper.ExecuteNonQuery_Base(" alter table PromotionEntry add column Integral int default(0) ; ");
                 }
             } 
             base.UpgradePos(version);
       }
     
    }
}

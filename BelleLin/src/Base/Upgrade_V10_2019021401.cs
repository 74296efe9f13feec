/*
 * Adds a nullable DayClearFlag char(1) column to Item when Item exists and does not have it, then
 * calls the base upgrade.
 */
using System;
using System.Linq;
using MiraRen;
using System.Data;
using System.Data.SQLite;

namespace BelleLin.Base
{
    public class Upgrade_V10_2019021401 : UpgradeHelperBase
    {
       /// <summary>
        /// 秤货日日清
       /// </summary>
       /// <param name="version"></param>
       public override void UpgradePos(string version)
       {
           string isHave = string.Empty;    
             DataSet ds = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('Item');"); 
             if (ds.Tables[0].Rows.Count > 0)
             {
                 if (ds.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "DayClearFlag".ToLower()) <= 0)
                 {
                     // Without a default, items stored before the upgrade read DayClearFlag as
                     // NULL.
                     SQLiteHelper.ExecuteNonQuery_Base(" alter table Item add column DayClearFlag char(1) null; ");
                 }
             } 
             base.UpgradePos(version);
       } 
    }
}

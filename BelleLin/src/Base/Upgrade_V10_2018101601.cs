/*
 * Adds the DisplayObsoleteFlag column to Item, with default '0', when Item exists and does not
 * have it yet.
 */
using MiraRen;
using System;
using System.Linq;
using System.Data;

namespace BelleLin.Base
{
   internal class Upgrade_V10_2018101601:UpgradeHelperBase
    {       
       public override void UpgradePos(string version)
       {
           DataSet ds = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('Item');");
           if (ds.Tables[0].Rows.Count>0)
           {
               // Names are lowered before comparing because SQLite treats column names
               // case-insensitively.
               if (ds.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "displayobsoleteflag")<=0)
               {
                   SQLiteHelper.ExecuteDataSet_Base("  alter table Item add DisplayObsoleteFlag char(1)   default('0') ;  ");
               }
           }
            
       }
     
    }
}

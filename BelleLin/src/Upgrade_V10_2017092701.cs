/*
 * Adds a DutyTime varchar(10) column to userlog in the sale database if it is missing, then runs
 * the base upgrade.
 */
using System;
using System.Data;
using System.Linq;
using MiraRen;

namespace BelleLin
{
     public class Upgrade_V10_2017092701:UpgradeHelperSale
    {
       public override void UpgradePos(string version)
       {
           string strSql = string.Empty;
           //班次
           strSql = "pragma table_info('userlog');";
           var dsPromotion = SQLiteHelper.ExecuteDataSet_Sale(strSql);
           if (dsPromotion.Tables[0].Rows.Count > 0)
           {
               // The comparison is lowercased, so DutyTime, dutytime or any other casing counts as
               // present. SQLite table names are case-insensitive too.
               bool blnResul = dsPromotion.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "dutytime".ToLower()) > 0;
               if (!blnResul)
               {
                   strSql = @"  alter table userlog add DutyTime varchar(10) ;";
                   SQLiteHelper.ExecuteNonQuery_Sale(strSql);
               }
           }
           base.UpgradePos(version);
       }
    }
}

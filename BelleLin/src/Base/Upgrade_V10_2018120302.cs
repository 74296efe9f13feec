/*
 * Creates the KitchenPrint table, with an autoincrement Id and two varchar(255) columns, when
 * sqlite_master has no entry with that tbl_name.
 */
using MiraRen;
using System.Data.SQLite;

namespace BelleLin.Base
{
   internal class Upgrade_V10_2018120302:UpgradeHelperBase
    {
       public override void UpgradePos(string version)
       {
           // No type filter is applied, so any schema entry with tbl_name KitchenPrint, such as an
           // index, skips the create.
           int existTable = int.Parse((SQLiteHelper.ExecuteScalar_Base("Select count(1) From sqlite_master where tbl_name='KitchenPrint'")).ToString());
           if (existTable <= 0)
           {
               // IF NOT EXISTS turns the statement into a no-op if the table is already present
               // when it runs.
               SQLiteHelper.ExecuteNonQuery_Base(@"
                     Create TABLE IF NOT EXISTS KitchenPrint(
                             [Id]          INTEGER PRIMARY KEY autoincrement
                            ,[CookPrinter]   varchar(255)
                            ,[KitchenPrintItemId] varchar(255) 
                    );");
           }
             
       }
    }
}

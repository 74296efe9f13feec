/*
 * Adds Barcode and UnitFactor columns to RetailEntry in the sale database when Barcode is not yet
 * among its columns.
 */
using System;
using System.Linq;
using MiraRen;

namespace BelleLin
{
     public class Upgrade_V10_2017082402:UpgradeHelperSale
    {
       public override void UpgradePos(string version)
       {
           string strSQL = "pragma table_info('RetailEntry');";
           var dsSubFlow = SQLiteHelper.ExecuteDataSet_Sale(strSQL);
           if (dsSubFlow.Tables[0].Rows.Count > 0)
           {
               // Only Barcode is checked, and UnitFactor is added together with it, so both are
               // added in one pass or neither.
               bool blnResult = dsSubFlow.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString() == "Barcode") > 0;
               if (!blnResult)
               {
                   // SQLite requires a default for an added NOT NULL column, and default(1) gives
                   // every existing row a factor of 1.
                   strSQL =
                       "alter table RetailEntry add Barcode varchar(16) ;  \r\n" +
                       "                                  alter table RetailEntry add UnitFactor numeric(9,3) default(1) not null;";
                   SQLiteHelper.ExecuteNonQuery_Sale(strSQL);
                }
           }
       }

    }
}

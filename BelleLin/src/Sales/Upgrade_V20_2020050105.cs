/*
 * Adds a PayDate varchar(30) column to RetailPay when that table exists and does not already have
 * the column under any letter case.
 */
using MiraRen;

using System;


using System.Linq;




namespace BelleLin.Sales

{
    public class Upgrade_V20_2020050105 : UpgradeHelperSale

    {

        public override void UpgradePos(string version)

        {

            var t = SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('RetailPay');");//查看是否有这个字段



            if (t.Tables[0].Rows.Count > 0)

            {

                if (t.Tables[0].Rows.Cast<System.Data.DataRow>().Count(m => m["name"].ToString().ToLower() == "PayDate".ToLower()) <= 0)

                {

                    // Existing rows get NULL for PayDate, because no default is given.
                    SQLiteHelper.ExecuteNonQuery_Sale("  alter table RetailPay add PayDate varchar(30) ;  ");



                }





            }



        }

    }



}

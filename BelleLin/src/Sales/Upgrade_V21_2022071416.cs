/*
 * Adds an orgTxnTime varchar(20) column to the UnionPay table, created by the V11_2019061301
 * upgrade, when that table exists and the column is missing.
 */
using MiraRen;

using System;


using System.Linq;




namespace BelleLin.Sales

{
    public class Upgrade_V21_2022071416 : UpgradeHelperSale

    {

        public override void UpgradePos(string version)

        {

            var t = SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('UnionPay');");//查看是否有这个字段



            if (t.Tables[0].Rows.Count > 0)

            {

                if (t.Tables[0].Rows.Cast<System.Data.DataRow>().Count(m => m["name"].ToString().ToLower() == "orgTxnTime".ToLower()) <= 0)

                {

                 

                    // This column is added with an alter, so databases that already hold UnionPay
                    // receive it as well.
                    SQLiteHelper.ExecuteNonQuery_Sale("  alter table UnionPay add orgTxnTime  varchar(20) ;  ");



                }





            }



        }

    }



}

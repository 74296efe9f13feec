/*
 * Adds a VoucherId column to VipRecharge in the sales database, but only when the table exists and
 * the column is missing, so running the upgrade again changes nothing.
 */
using MiraRen;

using System;


using System.Linq;




namespace BelleLin.Sales

{
    class Upgrade_V10_2018123001 : UpgradeHelperSale

    {

        public override void UpgradePos(string version)

        {

            var t = SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('VipRecharge');");//查看是否有这个字段



            if (t.Tables[0].Rows.Count > 0)

            {

                if (t.Tables[0].Rows.Cast<System.Data.DataRow>().Count(m => m["name"].ToString().ToLower() == "VoucherId".ToLower()) <= 0)

                {

                    // DEFAULT('') gives rows already in VipRecharge an empty string instead of
                    // NULL.
                    SQLiteHelper.ExecuteNonQuery_Sale("  alter table VipRecharge  add  VoucherId varchar(40) DEFAULT('') ;  ");


                }



            }


        }

    }







}

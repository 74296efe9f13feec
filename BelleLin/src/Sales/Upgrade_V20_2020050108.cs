/*
 * Adds an INT shippingType column to YSOrder when that table exists and lacks the column, then
 * calls the base UpgradePos.
 */
using MiraRen;

using System;


using System.Linq;




namespace BelleLin.Sales

{
    public class Upgrade_V20_2020050108 : UpgradeHelperSale

    {

        public override void UpgradePos(string version)

        {

           

            var t = SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('YSOrder');");//查看是否有这个字段



            if (t.Tables[0].Rows.Count > 0)

            {

                

                if (t.Tables[0].Rows.Cast<System.Data.DataRow>().Count(m => m["name"].ToString() == "shippingType") <= 0)

                {

                    // DEFAULT 0 gives orders already stored a shippingType of 0 instead of NULL.
                    SQLiteHelper.ExecuteNonQuery_Sale("alter table YSOrder add shippingType INT DEFAULT 0;  ");

                }



            }

            base.UpgradePos(version);

        }

    }



}

using MiraRen;

using System;


using System.Linq;




namespace BelleLin.Sales

{
    public class Upgrade_V20_2020050104 : UpgradeHelperSale

    {

        public override void UpgradePos(string version)

        {

            

            var t = SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('RetailEntry');");//查看是否有这个字段



            if (t.Tables[0].Rows.Count > 0)

            {

                // Here the names are compared exactly, with no case folding.
                if (t.Tables[0].Rows.Cast<System.Data.DataRow>().Count(m => m["name"].ToString() == "YsCashGiftNo") <= 0)

                {

                    SQLiteHelper.ExecuteNonQuery_Sale("alter table RetailEntry add YsCashGiftNo varchar(100) ;  ");

                }

                if (t.Tables[0].Rows.Cast<System.Data.DataRow>().Count(m => m["name"].ToString() == "YsDiscountAmt") <= 0)

                {

                    SQLiteHelper.ExecuteNonQuery_Sale("alter table RetailEntry add YsDiscountAmt numeric(14,2) ;  ");

                }

                // The base call sits inside the table check, so it runs only when RetailEntry
                // exists.
                base.UpgradePos(version);

            }



        }

    }



}

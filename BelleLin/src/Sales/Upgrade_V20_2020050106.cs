using MiraRen;

using System;


using System.Linq;




namespace BelleLin.Sales

{
    public class Upgrade_V20_2020050106 : UpgradeHelperSale

    {

        public override void UpgradePos(string version)

        {

            

            var t = SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('RetailPay');");//查看是否有这个字段



            if (t.Tables[0].Rows.Count > 0)

            {

                //加入是否抵扣优惠券字段

                if (t.Tables[0].Rows.Cast<System.Data.DataRow>().Count(m => m["name"].ToString() == "IsOnLineGift") <= 0) 

                {



                    // Rows already in RetailPay get NULL for IsOnLineGift.
                    SQLiteHelper.ExecuteNonQuery_Sale("alter table RetailPay add column IsOnLineGift varchar(1) null;");



                }

            }



            //加入OrderId

            var mm = SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('RetailPay');");//查看是否有这个字段



            if (mm.Tables[0].Rows.Count > 0)

            {

                if (mm.Tables[0].Rows.Cast<System.Data.DataRow>().Count(m => m["name"].ToString() == "OrderId") <= 0)

                {



                    SQLiteHelper.ExecuteNonQuery_Sale("alter table RetailPay add OrderId varchar(100) ;  ");

                }

            }

            base.UpgradePos(version);

        }



    }



}

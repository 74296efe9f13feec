/*
 * Adds a YSshippingType varchar(100) column to Retail when the table exists and lacks it, then
 * calls the base UpgradePos.
 */
using MiraRen;

using System;


using System.Linq;



namespace BelleLin.Sales

{
    public class Upgrade_V20_2020050109 : UpgradeHelperSale

    {

        public override void UpgradePos(string version)

        {

            //加入字段 原仓单的配送方式

            var t = SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('Retail');");//查看是否有这个字段



            if (t.Tables[0].Rows.Count > 0)

            {



                if (t.Tables[0].Rows.Cast<System.Data.DataRow>().Count(m => m["name"].ToString() == "YSshippingType") <= 0)

                {



                    // The column is nullable with no default, so existing Retail rows read NULL
                    // here.
                    SQLiteHelper.ExecuteNonQuery_Sale("alter table Retail add column YSshippingType varchar(100);");

                }



            }

            base.UpgradePos(version);

        }

    }



}

/*
 * Adds a NUMERIC(14,4) itemAmount column to YSOrderEntry, the table created by the V20_2020050101
 * upgrade. It runs only when that table exists and the column is absent, then calls the base
 * UpgradePos.
 */
using MiraRen;

using System;


using System.Linq;




namespace BelleLin.Sales

{
    public class Upgrade_V20_2020050107 : UpgradeHelperSale

    {

        public override void UpgradePos(string version)

        {

            //加入字段 

            var t = SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('YSOrderEntry');");//查看是否有这个字段



            // No rows means YSOrderEntry does not exist yet, so the step is skipped.
            if (t.Tables[0].Rows.Count > 0)

            {



                if (t.Tables[0].Rows.Cast<System.Data.DataRow>().Count(m => m["name"].ToString() == "itemAmount") <= 0)

                {



                    SQLiteHelper.ExecuteNonQuery_Sale("alter table YSOrderEntry add itemAmount NUMERIC (14, 4) ;  ");



                }



            }

            base.UpgradePos(version);

        }

    }



}

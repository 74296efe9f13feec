/*
 * Adds ShopCouponAmt, a numeric(18,2) amount, and ShopCouponAmtMemo, a varchar(500) note, to
 * RetailPay in the sale database when the table exists and lacks them.
 */
using System;
using System.Linq;
using System.Data.SQLite;
using System.Data;
using MiraRen;

namespace BelleLin
{
    public class Upgrade_V20_2021121701 : UpgradeHelperSale
    {   
        public override void UpgradePos(string version)
        {
            DataSet ds = SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('RetailPay');");
            if (ds.Tables[0].Rows.Count > 0)
            {
                // Zero matching rows means the column is absent. Both sides are lowercased, so an
                // existing column with different casing blocks the add.
                if (ds.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "ShopCouponAmt".ToLower()) <= 0)
                {
                    SQLiteHelper.ExecuteNonQuery_Sale("  alter table RetailPay add ShopCouponAmt  numeric(18,2) ;  ");
                }
                if (ds.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "ShopCouponAmtMemo".ToLower()) <= 0)
                {
                    SQLiteHelper.ExecuteNonQuery_Sale("  alter table RetailPay add ShopCouponAmtMemo  varchar(500) ;  ");
                }
            }
        }
    }
}

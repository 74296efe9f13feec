/*
 * Adds a numeric(14,2) PayPresentAmt column to RetailPay when the table exists and has no such
 * column in any case, then calls the base UpgradePos.
 */
using MiraRen;
using System.Linq;

namespace BelleLin.Sales
{
    public class Upgrade_V20_2020100901 : UpgradeHelperSale
    {
        public override void UpgradePos(string version)
        {
            var t = SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('RetailPay');");//查看是否有这个字段
            if (t.Tables[0].Rows.Count > 0)
            {
                if (t.Tables[0].Rows.Cast<System.Data.DataRow>().Count(m => m["name"].ToString().ToLower() == "PayPresentAmt".ToLower()) <= 0)
                {
                    // Existing payments get NULL rather than 0.
                    SQLiteHelper.ExecuteNonQuery_Sale(" alter table RetailPay add column PayPresentAmt numeric(14,2); ");
                }
            }
            base.UpgradePos(version);
        }
    }
}

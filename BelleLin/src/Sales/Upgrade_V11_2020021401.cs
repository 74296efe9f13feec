/*
 * Adds a nullable int column VoucherSequence to RetailEntry when that table exists and lacks the
 * column, then hands off to the base UpgradePos.
 */
using MiraRen;
using System.Linq;

namespace BelleLin.Sales
{
    class Upgrade_V11_2020021401 : UpgradeHelperSale
    {
        public override void UpgradePos(string version)
        {
            var t = SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('RetailEntry');");//查看是否有这个字段
            if (t.Tables[0].Rows.Count > 0)
            {
                // The column name is compared case-insensitively, so an existing column spelled in
                // any case counts as present.
                if (t.Tables[0].Rows.Cast<System.Data.DataRow>().Count(m => m["name"].ToString().ToLower() == "VoucherSequence".ToLower()) <= 0)
                {
                    SQLiteHelper.ExecuteNonQuery_Sale(" alter table RetailEntry add column VoucherSequence int null; ");
                }
            }
            base.UpgradePos(version);
        }
    }
}

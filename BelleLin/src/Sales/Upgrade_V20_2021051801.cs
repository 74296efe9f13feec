/*
 * Adds an EvtatixOrderCipher varchar(255) column to Retail when the table exists and lacks it in
 * any case, then calls the base UpgradePos.
 */
using MiraRen;
using System.Linq;

namespace BelleLin.Sales
{
    public class Upgrade_V20_2021051801 : UpgradeHelperSale
    {
        public override void UpgradePos(string version)
        {
            var t = SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('Retail');");//查看是否有这个字段
            if (t.Tables[0].Rows.Count > 0)
            {
                if (t.Tables[0].Rows.Cast<System.Data.DataRow>().Count(m => m["name"].ToString().ToLower() == "EvtatixOrderCipher".ToLower()) <= 0)
                {
                    // Existing Retail rows get NULL for the new column.
                    SQLiteHelper.ExecuteNonQuery_Sale(" alter table Retail add column EvtatixOrderCipher varchar(255); ");
                }
            }
            base.UpgradePos(version);
        }


    }
}

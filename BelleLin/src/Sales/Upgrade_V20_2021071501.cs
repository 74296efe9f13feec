/*
 * Adds a one-character YsTransFlag column to Retail when the table exists and the column is
 * missing in any case, then calls the base UpgradePos.
 */
using MiraRen;
using System.Linq;

namespace BelleLin.Sales
{
    public class Upgrade_V20_2021071501 : UpgradeHelperSale
    {
        public override void UpgradePos(string version)
        {
            var t = SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('Retail');");//查看是否有这个字段
            if (t.Tables[0].Rows.Count > 0)
            {
                if (t.Tables[0].Rows.Cast<System.Data.DataRow>().Count(m => m["name"].ToString().ToLower() == "YsTransFlag".ToLower()) <= 0)
                {
                    // There is no default, so existing rows read NULL rather than a flag value.
                    SQLiteHelper.ExecuteNonQuery_Sale(" alter table Retail add column YsTransFlag varchar(1); ");
                }
            }
            base.UpgradePos(version);
        }
    }
}

/*
 * Adds a YSUserId varchar(100) column to Retail when the table exists and has no column of that
 * name in any case, then calls the base UpgradePos.
 */
using MiraRen;
using System.Linq;

namespace BelleLin.Sales
{
    public class Upgrade_V20_2021071601 : UpgradeHelperSale
    {
        public override void UpgradePos(string version)
        {
            var t = SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('Retail');");//查看是否有这个字段
            if (t.Tables[0].Rows.Count > 0)
            {
                if (t.Tables[0].Rows.Cast<System.Data.DataRow>().Count(m => m["name"].ToString().ToLower() == "YSUserId".ToLower()) <= 0)
                {
                    // Existing rows get NULL for YSUserId.
                    SQLiteHelper.ExecuteNonQuery_Sale(" alter table Retail add column YSUserId varchar(100); ");
                }
            }
            base.UpgradePos(version);
        }
    }
}

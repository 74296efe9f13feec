using System.Data;
using System.Data.SQLite;
using System.Linq;
using MiraRen;

namespace BelleLin.Base
{
    class Upgrade_V10_10_1_20191130 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            string sql = "pragma table_info('Promotion');";
            DataSet ds = SQLiteHelper.ExecuteDataSet_Base(sql, null);
            if (ds.Tables[0].Rows.Count > 0)
            {
                // ToLower on both sides lets the name match in any casing, for example
                // presentchoosenum.
                bool has = ds.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "PresentChooseNum".ToLower()) > 0;
                if (!has)
                {
                    sql = "alter table Promotion add column PresentChooseNum int;";
                    SQLiteHelper.ExecuteDataSet_Base(sql, null);
                }

                // 10.10.1 增加积分奖励
                has = ds.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "PromotionIntegralFlag".ToLower()) > 0;
                if (!has)
                {
                    // SQLite accepts ADD COLUMN with NOT NULL only when a non-null default is
                    // given, so existing rows read 0 here.
                    sql = @" alter table Promotion add PromotionIntegralFlag char(1) not null default(0); ";
                    SQLiteHelper.ExecuteNonQuery_Base(sql, null);
                }

                has = ds.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "PromotionIntegralSet".ToLower()) > 0;
                if (!has)
                {
                    sql = @" alter table Promotion add PromotionIntegralSet numeric(14,2) not null default(0); ";
                    // Same pattern as above: existing promotions read 0 for PromotionIntegralSet.
                    SQLiteHelper.ExecuteNonQuery_Base(sql, null);
                }
            }
        }
    }
}

using System.Data;
using System.Data.SQLite;
using System.Linq;
using MiraRen;

namespace BelleLin.Sales
{
    class Upgrade_V10_16_1_20200830 : UpgradeHelperSale
    {
        public override void UpgradePos(string version)
        {
            // 增加充值表线上赠送积分的字段
            var sql = "pragma table_info('VipRecharge');";
            var dataSet = SQLiteHelper.ExecuteDataSet_Sale(sql, null);
            if (dataSet.Tables[0].Rows.Count > 0)
            {
                // This is an exact, case-sensitive name match.
                bool has = dataSet.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString() == "OnlinePresentIntegral") > 0;
                if (!has)
                {
                    // SQLite needs the non-null default for a NOT NULL added column, so existing
                    // recharge rows read 0.
                    sql = "alter table VipRecharge add column OnlinePresentIntegral NUMERIC(14,2) not null default 0;";
                    SQLiteHelper.ExecuteNonQuery_Sale(sql, null);
                }
            }
        }
    }
}

/*
 * Adds OnlineRechargeSchemeId to VipRecharge and OnlineSheetId to VipCashFlow in the sale
 * database. Each column is added independently, and only when its table lists no column of that
 * exact name.
 */
using System;
using System.Linq;
using MiraRen;
using System.Data.SQLite;
using System.Data;

namespace BelleLin
{
    public class Upgrade_V10_2018102601 : UpgradeHelperSale
    {
        public override void UpgradePos(string version)
        {
            //充值表、刷钱记流水表 增加线上充值方案ID
            string sql = "";
            string sql_check = "pragma table_info('VipRecharge');";
            DataSet ds = SQLiteHelper.ExecuteDataSet_Sale(sql_check, null);
            if (ds.Tables[0].Rows.Count > 0)
            {
                bool has = ds.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString() == "OnlineRechargeSchemeId") > 0;
                if (!has)
                {
                    // The column is nullable with no default, so existing recharges read NULL. The
                    // same holds for OnlineSheetId below.
                    sql = "alter table VipRecharge add column OnlineRechargeSchemeId varchar(100)  null;";
                    SQLiteHelper.ExecuteNonQuery_Sale(sql, null);
                }
            }

            sql_check = "pragma table_info('VipCashFlow');";
            ds = SQLiteHelper.ExecuteDataSet_Sale(sql_check, null);
            if (ds.Tables[0].Rows.Count > 0)
            {
                bool has = ds.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString() == "OnlineSheetId") > 0;
                if (!has)
                {
                    sql = "alter table VipCashFlow add column OnlineSheetId varchar(100)  null;";
                    SQLiteHelper.ExecuteNonQuery_Sale(sql, null);
                }
            }

        }
    }
}

/*
 * Adds a SalesMan char(8) column to two sale-database tables, VipRecharge and then VipCashFlow,
 * running the same check-then-alter step for each. The two steps are independent: a missing table
 * or an existing column skips only its own step.
 */
using MiraRen;
using System;
using System.Linq;
using System.Data;

namespace BelleLin
{
    public class Upgrade_V10_2017042101 : UpgradeHelperSale
    {
        public override void UpgradePos(string version)
        {
            DataSet ds = SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('VipRecharge');");
            if (ds.Tables[0].Rows.Count > 0)
            {
                int sqlrecordcount = (from DataRow dr in ds.Tables[0].Rows where dr["name"].ToString().ToLower() == "salesman" select dr).Count();
                if (!(sqlrecordcount > 0))
                {
                    SQLiteHelper.ExecuteNonQuery_Sale("  alter table VipRecharge add SalesMan char(8) ;  ");
                }
            }
            // ds is reused for the second table, since the first result is no longer needed once
            // its column check is done; names are matched case-insensitively as before.
            ds = SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('VipCashFlow');");
            if (ds.Tables[0].Rows.Count > 0)
            {
                int sqlrecordcount = (from DataRow dr in ds.Tables[0].Rows where dr["name"].ToString().ToLower() == "salesman" select dr).Count();
                if (!(sqlrecordcount > 0))
                {
                    SQLiteHelper.ExecuteNonQuery_Sale("  alter table VipCashFlow add SalesMan char(8) ;  ");
                }
            }
        }
    }
}

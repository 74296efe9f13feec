using MiraRen;
using System;
using System.Linq;
using System.Data.SQLite;
using System.Data;

namespace BelleLin.Sales
{
    internal class Upgrade_V10_2018101901 : UpgradeHelperSale
    {
        /// <summary>
        /// 添加会员储值线上规则号
        /// </summary>
        /// <param name="version">版本号</param>
        public override void UpgradePos(string version)
        {
            DataSet sqlDS = SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('VipRecharge');");
            if (sqlDS.Tables[0].Rows.Count > 0)
            {
                // This name match is case-sensitive, unlike the ToLower matches in the other
                // steps.
                if (sqlDS.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString() == "OnlineRechargeSchemeId") <= 0)
                {
                    SQLiteHelper.ExecuteNonQuery_Sale(@"alter table VipRecharge add column OnlineRechargeSchemeId varchar(100)  null;");
                }
            }
            sqlDS = SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('VipCashFlow');");
            if (sqlDS.Tables[0].Rows.Count > 0)
            {
                // The name is matched case-sensitively, so a column spelled in a different case
                // would not count as present and the alter would fail as a duplicate.
                if (sqlDS.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString() == "OnlineSheetId") <= 0)
                {
                    SQLiteHelper.ExecuteNonQuery_Sale(@"alter table VipCashFlow add column OnlineSheetId varchar(100)  null;");
                }
            }
        }
    }
}

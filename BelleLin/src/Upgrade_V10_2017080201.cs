/*
 * Adds a DutyTime char(10) column, with a null default, to seven tables in the sale database:
 * Retail, VipRecharge, VipCashFlow, VipSettle, VipCardPay, SysLog and PayAndCheckAccountFlow. Each
 * table goes through the same steps on its own: read its column list, look for DutyTime, and alter
 * the table only when the column is absent. A missing table or an existing column leaves that
 * table untouched, so the upgrade can run more than once.
 */
using System;
using System.Data;
using System.Linq;
using MiraRen;

namespace BelleLin
{
   public class Upgrade_V10_2017080201:UpgradeHelperSale
    {
       public override void UpgradePos(string version)
       {
           string strSql = "pragma table_info('Retail');";
            var dsVipCardRule = SQLiteHelper.ExecuteDataSet_Sale(strSql);
            // Zero rows means there is no Retail table, so there is nothing to alter.
            if (dsVipCardRule.Tables[0].Rows.Count > 0)
            {
                // The match is case-sensitive, so only a column spelled exactly DutyTime counts as
                // present.
                var blnResult = dsVipCardRule.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString() == "DutyTime") > 0;
                if (!blnResult)
                {
                    // Existing rows get NULL in the new column, and nothing is backfilled.
                    strSql = "alter table Retail add column [DutyTime] char(10)  NULL default null;";
                    SQLiteHelper.ExecuteNonQuery_Sale(strSql);
                }
            }


            strSql = "pragma table_info('VipRecharge');";
            var dsVipRecharge = SQLiteHelper.ExecuteDataSet_Sale(strSql);
            if (dsVipRecharge.Tables[0].Rows.Count > 0)
            {
                var blnResult = dsVipRecharge.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString() == "DutyTime") > 0;
                if (!blnResult)
                {
                    strSql = "alter table VipRecharge add column [DutyTime] char(10)  NULL default null;";
                    SQLiteHelper.ExecuteNonQuery_Sale(strSql);
                }
            }

            // VipCashFlow gets the column only if the table exists and lacks it.
            strSql = "pragma table_info('VipCashFlow');";
            var dsVipCashFlow = SQLiteHelper.ExecuteDataSet_Sale(strSql);
            if (dsVipCashFlow.Tables[0].Rows.Count > 0)
            {
                var blnResult = dsVipCashFlow.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString() == "DutyTime") > 0;
                if (!blnResult)
                {
                    strSql = "alter table VipCashFlow add column [DutyTime] char(10)  NULL default null;";
                    SQLiteHelper.ExecuteNonQuery_Sale(strSql);
                }
            }

            // VipSettle is checked and altered in the same way.
            strSql = "pragma table_info('VipSettle');";
            var dsVipSettle = SQLiteHelper.ExecuteDataSet_Sale(strSql);
            if (dsVipSettle.Tables[0].Rows.Count > 0)
            {
                var blnResult = dsVipSettle.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString() == "DutyTime") > 0;
                if (!blnResult)
                {
                    strSql = "alter table VipSettle add column [DutyTime] char(10)  NULL default null;";
                    SQLiteHelper.ExecuteNonQuery_Sale(strSql);
                }
            }

            // VipCardPay follows the same steps.
            strSql = "pragma table_info('VipCardPay');";
            var dsVipCardPay = SQLiteHelper.ExecuteDataSet_Sale(strSql);
            if (dsVipCardPay.Tables[0].Rows.Count > 0)
            {
                var blnResult = dsVipCardPay.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString() == "DutyTime") > 0;
                if (!blnResult)
                {
                    strSql = "alter table VipCardPay add column [DutyTime] char(10)  NULL default null;";
                    SQLiteHelper.ExecuteNonQuery_Sale(strSql);
                }
            }

            // SysLog here is the sale database's table, because these calls use the _Sale helpers.
            strSql = "pragma table_info('SysLog');";
            var dsSysLog = SQLiteHelper.ExecuteDataSet_Sale(strSql);
            if (dsSysLog.Tables[0].Rows.Count > 0)
            {
                var blnResult = dsSysLog.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString() == "DutyTime") > 0;
                if (!blnResult)
                {
                    strSql = "alter table SysLog add column [DutyTime] char(10)  NULL default null;";
                    SQLiteHelper.ExecuteNonQuery_Sale(strSql);
                }
            }

            // PayAndCheckAccountFlow is the last of the seven tables.
            strSql = "pragma table_info('PayAndCheckAccountFlow');";
            var dsPayAndCheckAccountFlow = SQLiteHelper.ExecuteDataSet_Sale(strSql);
            if (dsPayAndCheckAccountFlow.Tables[0].Rows.Count > 0)
            {
                var blnResult = dsPayAndCheckAccountFlow.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString() == "DutyTime") > 0;
                if (!blnResult)
                {
                    strSql = "alter table PayAndCheckAccountFlow add column [DutyTime] char(10)  NULL default null;";
                    SQLiteHelper.ExecuteNonQuery_Sale(strSql);
                }
            }
        }

    }
}

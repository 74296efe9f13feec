using MiraRen;
using System;
using System.Linq;

namespace BelleLin.Write
{
    public class Upgrade_V10_2019012901 : UpgradeHelperSale
    {
        public override void UpgradePos(string version)
        {
            string strSql = string.Empty;

            // 增加 VipCashFlow 表的 RemainCounter 字段
            strSql = "pragma table_info('VipCashFlow');";
            var dataSet = SQLiteHelper.ExecuteDataSet_Sale(strSql, null);
            if (dataSet.Tables[0].Rows.Count > 0)
            {
                bool has = dataSet.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "RemainCounter".ToLower()) > 0;
                if (!has)
                {
                    // The column is a nullable int without a default, so existing flow rows read
                    // NULL.
                    strSql = "  alter table VipCashFlow add RemainCounter int null ;";
                    SQLiteHelper.ExecuteNonQuery_Sale(strSql, null);
                }
            }

            // 增加 VipCashFlow 表的 PayFlag 字段
            strSql = "pragma table_info('VipCashFlow');";
            dataSet = SQLiteHelper.ExecuteDataSet_Sale(strSql, null);
            if (dataSet.Tables[0].Rows.Count > 0)
            {
                bool has = dataSet.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "PayFlag".ToLower()) > 0;
                if (!has)
                {
                    // SQLite requires a non-null default for a NOT NULL added column, and existing
                    // rows read '0'.
                    strSql = "  alter table VipCashFlow add PayFlag char(1) not null default('0') ;";
                    SQLiteHelper.ExecuteNonQuery_Sale(strSql, null);
                }
            }
        }
    }
}

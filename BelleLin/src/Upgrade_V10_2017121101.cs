/*
 * Adds a TransFlag varchar(1) column with default 0 to EvtatixRetail in the sale database when the
 * table exists without that column.
 */
using System;
using System.Data;
using System.Linq;
using MiraRen;

namespace BelleLin
{
    /// <summary>
    /// 订单表XddRetail添加字段
    /// </summary>
    public class Upgrade_V10_2017121101 : UpgradeHelperSale
    {
        public override void UpgradePos(string version)
        {

            string strSql = "pragma table_info('EvtatixRetail');";
            var dsSubFlow = SQLiteHelper.ExecuteDataSet_Sale(strSql);
            if (dsSubFlow.Tables[0].Rows.Count > 0)
            {
                // The match is case-sensitive, so only the exact spelling TransFlag counts as
                // present.
                bool blnResult = dsSubFlow.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString() == "TransFlag") > 0;
                if (!blnResult)
                {
                    // The default means existing rows read 0 in the new column instead of NULL.
                    strSql =
                        "alter table EvtatixRetail add column TransFlag  varchar(1) DEFAULT 0;";
                    SQLiteHelper.ExecuteNonQuery_Sale(strSql);
                }
            }
        }

    }
}

/*
 * Adds CsColorId and then CsSizeId to RetailEntry in the sale database, each only when absent. The
 * column list is read again before the second check, so that decision reflects the schema as the
 * first ALTER left it.
 */
using MiraRen;
using System;
using System.Linq;

namespace BelleLin.Sales
{
    /// <summary>
    /// 销售单明细增加服装颜色、尺码字段
    /// </summary>
    class Upgrade_V10_2019030101 : UpgradeHelperSale
    {
        public override void UpgradePos(string version)
        {
            var sql = "pragma table_info('RetailEntry');";
            var dataSet = SQLiteHelper.ExecuteDataSet_Sale(sql, null);
            if (dataSet.Tables[0].Rows.Count > 0)
            {
                bool has = dataSet.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString() == "CsColorId") > 0;
                if (!has)
                {
                    sql = "alter table RetailEntry add column CsColorId varchar(4);";
                    // The ALTER is issued through ExecuteDataSet_Sale, and its result set is not
                    // used.
                    SQLiteHelper.ExecuteDataSet_Sale(sql, null);
                }
            }

            sql = "pragma table_info('RetailEntry');";
            dataSet = SQLiteHelper.ExecuteDataSet_Sale(sql, null);
            if (dataSet.Tables[0].Rows.Count > 0)
            {
                bool has = dataSet.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString() == "CsSizeId") > 0;
                if (!has)
                {
                    sql = "alter table RetailEntry add column CsSizeId varchar(4);";
                    // Neither column has a default, so existing entries read NULL for both.
                    SQLiteHelper.ExecuteDataSet_Sale(sql, null);
                }
            }
        }
    }
}

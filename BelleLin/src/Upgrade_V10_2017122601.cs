/*
 * Adds TransFlag to EvtatixRetail when the table exists and lacks that column.
 */
using MiraRen;
using System;
using System.Linq;

namespace BelleLin
{
    /// <summary>
    /// BelleLin.Upgrade_V10_2017122601
    /// desc:外卖表添加TransFlag字段
    /// </summary>
    public class Upgrade_V10_2017122601 : UpgradeHelperSale
    {

        /// <summary>
        /// BelleLin.Upgrade_V10_2017122601.UpgradePos(String version)
        /// </summary>
        /// <param name="version">程序版本号</param>
        public override void UpgradePos(string version)
        {
            System.Data.DataSet ds = SQLiteHelper.ExecuteDataSet_Sale("pragma table_info('EvtatixRetail');");
            if (ds.Tables[0].Rows.Count > 0)
            {
                if (!(ds.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString() == "TransFlag") > 0))
                {
                    // Rows that omit TransFlag get 0, stored as text '0' because the column has
                    // TEXT affinity.
                    SQLiteHelper.ExecuteNonQuery_Sale(@"alter table EvtatixRetail add column TransFlag  varchar(1) DEFAULT 0;");
                }
            }
        }
    }
}

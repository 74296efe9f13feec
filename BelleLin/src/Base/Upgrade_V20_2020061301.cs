/*
 * Adds a POSVipDiscountFlag column to Item when the table exists and lacks it, resets the
 * ItemEntity transfer row in that case, then runs the base upgrade step.
 */
using MiraRen;
using System;
using System.Linq;

namespace BelleLin.Base
{
    /// <summary>
    /// V20_2020061301:增加POS会员折扣标签
    /// </summary>
    public class Upgrade_V20_2020061301 : UpgradeHelperBase
    {
        /// <summary>
        /// 升级pos商品表和商品类型
        /// </summary>
        /// <param name="version"></param>
        public override void UpgradePos(string version)
        {
            var customerNumber = string.Empty;
            var nber_list = @"pragma table_info('Item');";
            var ds = SQLiteHelper.ExecuteDataSet_Base(nber_list);
            if (ds.Tables[0].Rows.Count > 0)
            {
                // Lower-casing both sides makes the column check ignore case.
                var count = ds.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "POSVipDiscountFlag".ToLower());
                if (count <= 0)
                {
                    // No default is set, so existing items hold NULL in this flag.
                    SQLiteHelper.ExecuteNonQuery_Base(@" alter table Item add column POSVipDiscountFlag varchar(1); ");
                    // The reset to -1 happens only together with the new column, so a later run
                    // leaves maxFlowId as it is.
                    SQLiteHelper.ExecuteNonQuery_Base("update ts_t_transtype_info set maxFlowId=-1 where funname='ItemEntity' ;");
                }
            }
            base.UpgradePos(version);
        }
    }
}

/*
 * Adds a ReuseFlag column to FreshDiscountCodeEntry and a DeliveryFactor column to Item, each only
 * if the table exists and lacks it, then runs the base upgrade step. Adding DeliveryFactor also
 * resets the ItemEntity transfer row.
 */
using MiraRen;
using System;
using System.Linq;

namespace BelleLin.Base
{
    /// <summary>
    /// 生鲜折扣码可重复使用
    /// </summary>
    public class Upgrade_V20_2020052801 : UpgradeHelperBase
    {
        /// <summary>
        /// 升级pos商品表和商品类型
        /// </summary>
        /// <param name="version"></param>
        public override void UpgradePos(string version)
        {
            var customerNumber = string.Empty;
            var nber_list = @"pragma table_info('FreshDiscountCodeEntry');";
            var ds = SQLiteHelper.ExecuteDataSet_Base(nber_list);
            if (ds.Tables[0].Rows.Count > 0)
            {
                // Any with CurrentCultureIgnoreCase stops at the first match and ignores case,
                // like the lower-cased count used for Item below.
                var isHaveField = ds.Tables[0].Rows.Cast<System.Data.DataRow>().Any(t => string.Equals(t["name"].ToString(), "ReuseFlag", StringComparison.CurrentCultureIgnoreCase));
                if (isHaveField == false)
                {
                    // No default is set, so existing entries read ReuseFlag as NULL.
                    SQLiteHelper.ExecuteNonQuery_Base(@"alter table FreshDiscountCodeEntry add column ReuseFlag varchar(1); ");
                }
            }
            nber_list = @"pragma table_info('Item');";
            ds = SQLiteHelper.ExecuteDataSet_Base(nber_list);
            if (ds.Tables[0].Rows.Count > 0)
            {
                var count = ds.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "DeliveryFactor".ToLower());
                if (count <= 0)
                {
                    // default(1) gives every existing item a DeliveryFactor of 1 instead of NULL.
                    SQLiteHelper.ExecuteNonQuery_Base(@" alter table Item add column DeliveryFactor numeric(14,2)  default(1); ");
                    // maxFlowId goes back to -1 for ItemEntity only when the Item column was just
                    // added, not on later runs.
                    SQLiteHelper.ExecuteNonQuery_Base("update ts_t_transtype_info set maxFlowId=-1 where funname='ItemEntity' ;");
                }
            }
            base.UpgradePos(version);
        }
    }
}

/*
 * Adds an integer GiftBeginValidDays column to the Promotion table when the table exists and does
 * not already have it.
 */
using System.Data;
using System.Linq;
using MiraRen;

namespace BelleLin.Base
{
    /// <summary>
    /// 促销方案涉赠送日期字段
    /// </summary>
    class Upgrade_V11_2019070301: UpgradeHelperBase
    {
        /// <summary>
        /// 升级pos促销方案
        /// </summary>
        /// <param name="version"></param>
        public override void UpgradePos(string version)
        {
            var nber_list = @"pragma table_info('Promotion');";
            var ds = SQLiteHelper.ExecuteDataSet_Base(nber_list);
            // An empty table_info result means Promotion does not exist, and the step then does
            // nothing.
            if (ds.Tables[0].Rows.Count > 0)
            {
                var count = ds.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "GiftBeginValidDays".ToLower());
                if (count <= 0)
                {
                    // The column has no default, so promotions already stored read it as NULL.
                    SQLiteHelper.ExecuteNonQuery_Base("alter table Promotion add column GiftBeginValidDays integer;");
                }
            }
        }
    }
}

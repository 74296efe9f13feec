/*
 * Adds a varchar(1) FreshFlag column to Item when the table exists and lacks it, resets the
 * ItemEntity transfer row in that case, then runs the base upgrade step.
 */
using MiraRen;
using System;
using System.Linq;

namespace BelleLin.Base
{
    public class Upgrade_V20_2020072301 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            var customerNumber = string.Empty;
            var nber_list = @"pragma table_info('Item');";
            var ds = SQLiteHelper.ExecuteDataSet_Base(nber_list);
            if (ds.Tables[0].Rows.Count > 0)
            {
                var count = ds.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "FreshFlag".ToLower());
                if (count <= 0)
                {
                    // No default is set, so existing items read FreshFlag as NULL.
                    SQLiteHelper.ExecuteNonQuery_Base(@"alter table Item add column FreshFlag varchar(1); ");
                    // Sets maxFlowId to -1 for ItemEntity only alongside the new column, so later
                    // runs leave it alone.
                    SQLiteHelper.ExecuteNonQuery_Base("update ts_t_transtype_info set maxFlowId=-1 where funname='ItemEntity';");
                }
            }
            base.UpgradePos(version);
        }
    }
}

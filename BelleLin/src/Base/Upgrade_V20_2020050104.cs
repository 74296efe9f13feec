/*
 * Adds a varchar(20) ItemSupId column to PromotionEntry and to Item, each only if the table exists
 * and lacks it, then runs the base upgrade step. When Item gains the column, the ItemEntity
 * transfer row is reset as well.
 */
using MiraRen;
using System;
using System.Linq;

namespace BelleLin.Base
{
    public class Upgrade_V20_2020050104 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            var customerNumber = string.Empty;
            var nber_list = @"pragma table_info('PromotionEntry');";
            var ds = SQLiteHelper.ExecuteDataSet_Base(nber_list);
            // table_info returns no rows for a missing table, so that table is skipped.
            if (ds.Tables[0].Rows.Count > 0)
            {
                var count = ds.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "ItemSupId".ToLower());
                if (count <= 0)
                {
                    SQLiteHelper.ExecuteNonQuery_Base(@" alter table PromotionEntry add column ItemSupId varchar(20); ");
                }
            }
            nber_list = @"pragma table_info('Item');";
            ds = SQLiteHelper.ExecuteDataSet_Base(nber_list);
            if (ds.Tables[0].Rows.Count > 0)
            {
                var count = ds.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "ItemSupId".ToLower());
                if (count <= 0)
                {
                    SQLiteHelper.ExecuteNonQuery_Base(@" alter table Item add column ItemSupId varchar(20); ");
                    // Runs only in the branch that altered Item, setting ItemEntity's maxFlowId
                    // back to -1, the value new transfer-type rows are inserted with; the
                    // PromotionEntry change does not touch it.
                    SQLiteHelper.ExecuteNonQuery_Base("update ts_t_transtype_info set maxFlowId=-1 where funname='ItemEntity' ;");
                }
            }
            base.UpgradePos(version);
        }
    }
}

/*
 * Adds a FreshFlag column to the Item table when the table exists and lacks it, then resets
 * maxFlowId to -1 on the ts_t_transtype_info row whose funname is ItemEntity, before handing on to
 * the base upgrade.
 */
using MiraRen;
using System;
using System.Linq;

namespace BelleLin.Base
{
    public class Upgrade_V20_2020082101 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            var ds = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('Item');");
            if (ds.Tables[0].Rows.Count > 0)
            {
                if (!(ds.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "FreshFlag".ToLower()) > 0))
                {
                    SQLiteHelper.ExecuteNonQuery_Base("alter table Item add column FreshFlag varchar(1); ");
                    // This runs only in the pass that adds the column, so later runs leave
                    // maxFlowId as it is.
                    SQLiteHelper.ExecuteNonQuery_Base("update ts_t_transtype_info set maxFlowId=-1 where funname='ItemEntity';");
                }
            }
            base.UpgradePos(version);
        }
    }
}

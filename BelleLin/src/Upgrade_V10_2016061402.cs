/*
 * Adds an integer SheetFlowId column to RechargeSchemeManage. In that same step it clears
 * maxFlowId on the RechargeSchemeManageEntity row of ts_t_transtype_info, then calls the base
 * class upgrade.
 */
using System;
using System.Linq;
using MiraRen;
using System.Data.SQLite;
using System.Data;

namespace BelleLin
{
    public class Upgrade_V10_2016061402 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            DataSet ds1 = ExecuteDataSet_Base("pragma table_info('RechargeSchemeManage');");
            if (ds1.Tables[0].Rows.Count > 0)
            {
                var t1 = ds1.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "SheetFlowId".ToLower());
                if (t1 <= 0)
                {
                    ExecuteNonQuery_Base(@"  alter table RechargeSchemeManage add SheetFlowId integer ;  ");
                    ExecuteNonQuery_Base("update ts_t_transtype_info set maxFlowId='' where funname='RechargeSchemeManageEntity' ;");
                }
            }
            // This call runs whether or not the column was added, and comes after this class's own
            // changes.
            base.UpgradePos(version);
        }
    }
}

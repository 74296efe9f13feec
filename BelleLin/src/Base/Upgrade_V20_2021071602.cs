/*
 * Resets the ts_t_transtype_info rows for YSOrderEntity and YSReturnOrderEntity by deleting and
 * reinserting them, then runs the base upgrade.
 */
using MiraRen;

namespace BelleLin.Base
{
    public class Upgrade_V20_2021071602 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            if (SQLiteHelper.ExecuteDataSet_Base("pragma table_info('ts_t_transtype_info');").Tables[0].Rows.Count > 0)
            {

                // Deleting first keeps one row per funname, and on every run it puts both entries
                // back to zero status and count and a maxFlowId of -1.
                SQLiteHelper.ExecuteNonQuery_Base($@"delete FROM ts_t_transtype_info where funname ='YSOrderEntity' or funname ='YSReturnOrderEntity';");
                SQLiteHelper.ExecuteNonQuery_Base($@"INSERT INTO ts_t_transtype_info
                        (name, funname, laststatus, lastcount, lastdate, lasttime, maxFlowId)
                        VALUES('有数订单', 'YSOrderEntity', 0, 0, '',null , -1);
                        INSERT INTO ts_t_transtype_info
                        (name, funname, laststatus, lastcount, lastdate, lasttime, maxFlowId)
                        VALUES('有数退款订单', 'YSReturnOrderEntity', 0, 0, '',null , -1);");
            }

            base.UpgradePos(version);

        }
    }
}

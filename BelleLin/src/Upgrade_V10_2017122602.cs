/*
 * Registers EvtatixRetailEntity in ts_t_transtype_info of the base database when no row with that
 * name and funname pair exists.
 */
using MiraRen;
using System.Linq;

namespace BelleLin
{
    public class Upgrade_V10_2017122602 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            
            // Both name and funname must match, so a row with the same funname under another name
            // does not stop the insert.
            int count = int.Parse(SQLiteHelper.ExecuteScalar_Base($"select count(1) from ts_t_transtype_info where name='外卖订单' and funname='EvtatixRetailEntity'").ToString());
            if (!string.IsNullOrEmpty(count.ToString()) && count == 0)
            {
                // The new row starts with lastcount 0, empty lastdate and lasttime, and maxFlowId
                // '-1'.
                SQLiteHelper.ExecuteNonQuery_Base($"insert into ts_t_transtype_info(name,funname,laststatus,lastcount,lastdate,lasttime,maxFlowId) values('外卖订单','EvtatixRetailEntity',0,0,'','','-1')");
            }
        }
    }
}

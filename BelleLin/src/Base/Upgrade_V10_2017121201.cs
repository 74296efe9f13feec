/*
 * Registers a ts_t_transtype_info row for EvtatixRetailEntity with zeroed counters, empty date and
 * time, and maxFlowId '-1', only when no row with that name and funname exists.
 */
using System;
using System.Linq;
using MiraRen;

namespace BelleLin.Base
{
    /// <summary>
    /// 广州基地库升级到10_2017121201
    /// </summary>
    public class Upgrade_V10_2017121201 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            string sql = "select count(1) from ts_t_transtype_info where name='外卖订单' and funname='EvtatixRetailEntity'";
            var count = int.Parse(SQLiteHelper.ExecuteScalar_Base(sql).ToString());
            // count.ToString() is never empty for an int, so the test reduces to count == 0.
            if (!String.IsNullOrEmpty(count.ToString())&& count == 0 )
            {
                sql = "insert into ts_t_transtype_info(name,funname,laststatus,lastcount,lastdate,lasttime,maxFlowId) values('外卖订单','EvtatixRetailEntity',0,0,'','','-1')";
                SQLiteHelper.ExecuteNonQuery_Base(sql);
            }
        }
    }
}

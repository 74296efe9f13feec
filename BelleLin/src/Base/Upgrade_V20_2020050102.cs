/*
 * Registers two transfer types in ts_t_transtype_info, YSOrderEntity and YSReturnOrderEntity, each
 * only when no row already has both its name and funname.
 */
using MiraRen;
using System.Linq;

namespace BelleLin.Base
{
    /// <summary>
    /// 新增:有数订单 传输类型
    /// </summary>
    public class Upgrade_V20_2020050102 : UpgradeHelperBase
    {
        ///<summary>
        /// 升级POS中间表传输类型有数订单
        /// </summary>
        /// <param name="version"></param>
        public override void UpgradePos(string version)
        {
            // int.Parse on the scalar's text turns the count into a number, and 0 means the row is
            // missing.
            var num = int.Parse(SQLiteHelper.ExecuteScalar_Base(@"select count(1) from ts_t_transtype_info where name='有数订单' and funname='YSOrderEntity'").ToString());
            if (!string.IsNullOrEmpty(num.ToString()) && num == 0)
            {
                // New rows start with status and count 0, empty date and time, and maxFlowId -1.
                SQLiteHelper.ExecuteNonQuery_Base(@"insert into ts_t_transtype_info(name,funname,laststatus,lastcount,lastdate,lasttime,maxFlowId) values('有数订单','YSOrderEntity',0,0,'','','-1')");
            }

            // The match needs both name and funname, so a row with the same funname under another
            // name does not block this insert.
            num = int.Parse(SQLiteHelper.ExecuteScalar_Base(@"select count(1) from ts_t_transtype_info where name='有数退款订单' and funname='YSReturnOrderEntity'").ToString());
            if (!string.IsNullOrEmpty(num.ToString()) && num == 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base(@"insert into ts_t_transtype_info(name,funname,laststatus,lastcount,lastdate,lasttime,maxFlowId) values('有数退款订单','YSReturnOrderEntity',0,0,'','','-1')");
            }
        }
    }
}

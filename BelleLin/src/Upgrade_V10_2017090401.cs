/*
 * Registers a 系统日志 / SysLogEntity row in ts_t_transtype_info of the base database, unless a row
 * with that name and funname already exists.
 */
using MiraRen;

namespace BelleLin
{
    public class Upgrade_V10_2017090401 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            //升级数据表
            //添加配置

            string strSql = "select count(1) from ts_t_transtype_info where name='系统日志' and funname='SysLogEntity'";
            int iRetun = int.Parse(SQLiteHelper.ExecuteScalar_Base(strSql).ToString());
            if (!string.IsNullOrEmpty(iRetun.ToString()) && iRetun == 0)
            {
                // The new row starts with zero status and count, an empty date and time, and
                // maxFlowId '-1'.
                strSql = "insert into ts_t_transtype_info(name,funname,laststatus,lastcount,lastdate,lasttime,maxFlowId) values('系统日志','SysLogEntity',0,0,'','','-1')";
                SQLiteHelper.ExecuteNonQuery_Base(strSql);
            }
        }
    }
}

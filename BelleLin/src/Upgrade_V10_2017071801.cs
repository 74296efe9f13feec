/*
 * Registers ConvenienceServicesEntity in ts_t_transtype_info of the base database, inserting only
 * when the preceding count query returns 0.
 */
using MiraRen;
using System.Linq;

namespace BelleLin
{
    public class Upgrade_V10_2017071801 : UpgradeHelperBase
    {

        public override void UpgradePos(string version)
        {

            int count = int.Parse(SQLiteHelper.ExecuteScalar_Base(@"Select count(1) from ts_t_transtype_info where funname = 'ConvenienceServicesEntry'").ToString());
            if (!(count > 0))
            {
                // lastdate gets the current time through datetime('now'), and INSERT OR IGNORE
                // skips the row rather than failing on a unique-constraint clash.
                SQLiteHelper.ExecuteNonQuery_Base(@" INSERT OR IGNORE INTO  ts_t_transtype_info(name,funname,laststatus,lastcount,lastdate,lasttime,maxflowid)     
     values('门店收支单','ConvenienceServicesEntity','0','0',datetime('now'),0,'-1')");
            }
        }
    }
}

/*
 * Adds the Pos_ISEnabledSignal setting to SysSetting in the base database when it is absent, with
 * 0 (off) as its value, then runs the base class upgrade.
 */
using MiraRen;

namespace BelleLin
{
     public class Upgrade_V10_2017062301 : UpgradeHelperBase
     {
         public override void UpgradePos(string version)
         {
             //添加信号校验设置
             string strSql = "Select count(1) From SysSetting where Id='Pos_ISEnabledSignal'";
             var blnResul = int.Parse(SQLiteHelper.ExecuteScalar_Base(strSql).ToString()) > 0;
 
             if (!blnResul)
             {
                 // The values are positional and map onto the five SysSetting columns in their
                 // declared order.
                 SQLiteHelper.ExecuteNonQuery_Base(@"
                    insert into syssetting values('Pos_ISEnabledSignal','自动校验网络',0,'','0:不校验 1:校验')");
             }
             base.UpgradePos(version);
         }
 
     }
 
}

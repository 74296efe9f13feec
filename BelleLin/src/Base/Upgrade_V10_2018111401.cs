/*
 * Adds hotkey function 10034 to SysHotKeyConfig, giving only FuncId and FuncName, when no row has
 * that FuncId.
 */
using MiraRen;
using System;
using System.Data.SQLite;

namespace BelleLin.Base
{
   internal class Upgrade_V10_2018111401:UpgradeHelperBase
    {  
       //初始化系统 
       public override void UpgradePos(string version)
       {
           object obj = SQLiteHelper.ExecuteScalar_Base("select count(*) from SysHotKeyConfig where FuncId ='10034' ");
           // Convert.ToInt32 reads the boxed count directly; a count of zero means the function is
           // not configured yet.
           if (Convert.ToInt32(obj)==0)
           {
               SQLiteHelper.ExecuteNonQuery_Base("insert into SysHotKeyConfig(FuncId, FuncName)   values ('10034', '兑奖')");
           }
       }
    }
}

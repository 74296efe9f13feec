/*
 * Adds hotkey function 10020 to SysHotKeyConfig, with empty KeyCode and KeyName and a null
 * FuncDesc, unless a row with that FuncId already exists.
 */
using System;
using System.Linq;
using MiraRen;

namespace BelleLin.Base
{
    /// <summary>
    /// 开单备注快捷键
    /// </summary>
    public class Upgrade_V10_2019011701 : UpgradeHelperBase
    {
        //初始化系统 
        public override void UpgradePos(string version)
        {
            object obj = SQLiteHelper.ExecuteScalar_Base("select count(*) from SysHotKeyConfig where FuncId ='10020' ");
            // Convert.ToInt32 reads the boxed count; any nonzero count means the row is present
            // and nothing is inserted.
            if (Convert.ToInt32(obj) == 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base(@"insert into SysHotKeyConfig(FuncId, FuncName, KeyCode, KeyName, FuncDesc) values('10020', '开单备注', '', '', null);");
            }
        }
    }
}

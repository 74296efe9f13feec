/*
 * Inserts the HotKeyFlag setting into SysSetting with value '1' when no row with that Id exists,
 * then runs the base upgrade step.
 */
using MiraRen;
using System;
using System.Linq;

namespace BelleLin.Base
{
    class Upgrade_V20_2020072701 : UpgradeHelperBase//版本升级快捷键参数控制 20200727
    {
        public override void UpgradePos(string version)
        {
            // Convert.ToInt32 turns the count into an int, and 0 means the setting is missing.
            var flag = Convert.ToInt32(SQLiteHelper.ExecuteScalar_Base("select count(*) from SysSetting where Id='HotKeyFlag' "));

            if (flag == 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base(@"insert into SysSetting(Id, Name, [Value], ModifiableFlag, [Description] ) 
                                       values ('HotKeyFlag', '快捷键 【0】关闭，【1】开启', '1', '', '')");
            }
            base.UpgradePos(version);
        }
    }
}

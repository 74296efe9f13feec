/*
 * Inserts the EvtatixAdvertEnable setting into SysSetting with value '1' when no row with that Id
 * exists, then runs the base upgrade step.
 */
using MiraRen;
using System;
using System.Linq;

namespace BelleLin.Base
{
    internal class Upgrade_V11_2019071701 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            var customerNumber = string.Empty;
            // Counting by Id before inserting keeps a second run from adding a duplicate row.
            var flag = Convert.ToInt32(SQLiteHelper.ExecuteScalar_Base("select count(1) from syssetting where Id='EvtatixAdvertEnable' "));
            if (flag == 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base( @"insert into SysSetting(Id, name, [Value], ModifiableFlag, [Description] ) 
                                       values ('EvtatixAdvertEnable', '允许播放享钱广告', '1', '', '0:不允许 1:允许')");
            }
            base.UpgradePos(version);
        }
    }
}

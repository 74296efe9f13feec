/*
 * Seeds the EvtatixAdvertEnable system setting with value 1, allowing the adverts, when the
 * setting is absent, then calls the base upgrade.
 */
using MiraRen;
using System;
using System.Linq;

namespace BelleLin.Base
{
    public class Upgrade_V10_6_2_20190718 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            string sql = string.Empty;
            string strSql = "select count(1) from syssetting where Id='EvtatixAdvertEnable' ";
            int intCount = Convert.ToInt32(MiraRen.SQLiteHelper.ExecuteScalar_Base(strSql, null));
            // Zero matching rows means the setting is missing; an existing row and its value are
            // left untouched.
            if (intCount == 0)
            {
                sql = @"insert into SysSetting(Id, name, [Value], ModifiableFlag, [Description] ) 
                                       values ('EvtatixAdvertEnable', '允许播放享钱广告', '1', '', '0:不允许 1:允许')";
                MiraRen.SQLiteHelper.ExecuteNonQuery_Base(sql, null);
            }
            base.UpgradePos(version);
        }
    }
}

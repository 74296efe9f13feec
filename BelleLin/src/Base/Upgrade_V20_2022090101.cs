/*
 * Seeds the Is_Open_Voice_Flag row in SysSetting of the _Base database with value '0' when no row
 * with that Id exists, then runs the base upgrade.
 */
using System;
using MiraRen;

namespace BelleLin.Base
{
    public class Upgrade_V20_2022090101 : UpgradeHelperBase
    {
        /// <summary>
        /// Pos前台数据库升级操作
        /// </summary>
        public override void UpgradePos(string version)
        {
            var strsql = $"select count(1) from SysSetting where id='Is_Open_Voice_Flag'";
            var count = Int32.Parse(SQLiteHelper.ExecuteScalar_Base(strsql).ToString());
            if (string.IsNullOrEmpty(count.ToString()) || count == 0)
            {
                // The description text records that 1 means on and 0 means off, with off as the
                // default.
                strsql = $@"insert into SysSetting( Id, Name, Value, ModifiableFlag, Description ) 
                        values ('Is_Open_Voice_Flag','是否开启语音播报','0','1','1:开启;0:不开启;默认不开启')";
            }
            // If the setting already existed, strsql still holds the count query, so this call
            // runs that select and inserts nothing.
            SQLiteHelper.ExecuteNonQuery_Base(strsql);
            base.UpgradePos(version);
        }
    }
}

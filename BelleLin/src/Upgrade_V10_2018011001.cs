/*
 * Renames function 10024 in SysHotKeyConfig from 交款 to 缴款, but only while a row with that funcid
 * still carries the old name.
 */
using MiraRen;
using System;
using System.Linq;
using System.Data.SQLite;
namespace BelleLin
{
    public class Upgrade_V10_2018011001 : UpgradeHelperBase
    {
        /// <summary>
        /// 调整“交款”菜单名称为“缴款”
        /// </summary>
        /// <param name="version">版本号</param>
        public override void UpgradePos(string version)
        {
            string sql = @"select 1 from  SysHotKeyConfig where funcid='10024' and funcname='交款';";
            // select 1 yields 1 for a matching row and null otherwise, which maps to 0. The query
            // runs a second time to fetch the value.
            int functCount = Convert.ToInt32(SQLiteHelper.ExecuteScalar_Base(sql) == null ? 0 : SQLiteHelper.ExecuteScalar_Base(sql));
            if (functCount == 1)
            {
                sql = @"update syshotkeyconfig set funcname='缴款'  where funcid='10024';";
                SQLiteHelper.ExecuteNonQuery_Base(sql);
            }
        }
    }
}

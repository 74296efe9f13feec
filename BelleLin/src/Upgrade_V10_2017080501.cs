/*
 * Adds a SysHotKeyConfig row with FuncId 10033 and FuncName 门店收支 when no row has that FuncId, so a
 * rerun adds no duplicate.
 */
using MiraRen;
using System.Linq;
using System.Data.SQLite;
namespace BelleLin
{
    public class Upgrade_V10_2017080501 : UpgradeHelperBase
    {
        /// <summary>
        /// 门店收支
        /// </summary>
        /// <param name="version">版本号</param>
        public override void UpgradePos(string version)
        {
            if (!(int.Parse(SQLiteHelper.ExecuteScalar_Base(@"Select count(1) from SysHotKeyConfig where FuncId = '10033'").ToString()) > 0))
            {
                // Only FuncId and FuncName are given, so the other columns take their defaults or
                // NULL.
                SQLiteHelper.ExecuteNonQuery_Base(@"insert into SysHotKeyConfig(FuncId,FuncName) values(10033,'门店收支')");
            }
        }
    }
}

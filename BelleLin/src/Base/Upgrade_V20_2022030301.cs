/*
 * Removes the SysHotKeyConfig entry with FuncId 10012 and that FuncName from the _Base database if
 * it is present, then runs the base upgrade.
 */
namespace BelleLin.Base
{
    using System.Data.OleDb;
    using System.Data.SQLite;
    using MiraRen;

    internal class Upgrade_V20_2022030301 : UpgradeHelperBase
    {
        /// <summary>
        /// Pos前台数据库升级操作
        /// </summary>
        public override void UpgradePos(string version)
        {
            string strSql = @"SELECT count(1) FROM SysHotKeyConfig WHERE FuncId = 10012 AND FuncName = '会员查询' ";
            int coun = int.Parse(SQLiteHelper.ExecuteScalar_Base(strSql).ToString());

            if (coun >= 1)
            {
                // The strSql variable is reused, so it now holds the delete run below.
                strSql = @" DELETE FROM SysHotKeyConfig WHERE FuncId = 10012 AND FuncName = '会员查询' ";
            }
            // When no matching row was found, strSql still holds the count query, so this call
            // only reads and changes nothing.
            SQLiteHelper.ExecuteDataSet_Base(strSql);

            base.UpgradePos(version);
        }
    }
}

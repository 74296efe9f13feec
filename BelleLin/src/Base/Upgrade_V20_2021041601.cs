/*
 * Seeds the SysSetting row Pick_AutoJump with the value '1' when no row has that id, then calls
 * the base upgrade.
 */
using MiraRen;

namespace BelleLin.Base
{
	public class Upgrade_V20_2021041601 : UpgradeHelperBase
	{
		public override void UpgradePos(string version)
		{
			string strSql = "select count(1) from SysSetting where id='Pick_AutoJump'";
			var rowCount = int.Parse(SQLiteHelper.ExecuteScalar_Base(strSql).ToString());
			if (string.IsNullOrEmpty(rowCount.ToString()) || rowCount == 0)
			{
				// The insert names no columns, so it depends on SysSetting having exactly five
				// columns in this order.
				strSql = "insert into SysSetting values ('Pick_AutoJump','拣货是否自动跳转','1','1','拣货是否自动跳转')";
			}
			// When the row already exists, strSql still holds the count query, which runs again
			// here and changes nothing.
			SQLiteHelper.ExecuteNonQuery_Base(strSql);
			base.UpgradePos(version);
		}
	}
}

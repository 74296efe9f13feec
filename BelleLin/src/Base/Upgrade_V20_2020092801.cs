/*
 * Seeds two SysHotKeyConfig rows, FuncId 10046 and 10047, each only when no row with that FuncId
 * exists, then calls the base upgrade.
 */
using MiraRen;

namespace BelleLin.Base
{
    public class Upgrade_V20_2020092801 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            // Each FuncId is checked and inserted separately, so a database that holds just one of
            // them gains only the other.
            if (! (int.Parse(SQLiteHelper.ExecuteScalar_Base("Select count(1) from SysHotKeyConfig where FuncId = '10046'").ToString()) > 0))
            {
                // Only FuncId and FuncName are supplied, and any other SysHotKeyConfig columns
                // take their defaults or null.
                SQLiteHelper.ExecuteNonQuery_Base("insert into SysHotKeyConfig(FuncId,FuncName) values('10046','银联重打印')");
            }
            if (!(int.Parse(SQLiteHelper.ExecuteScalar_Base("Select count(1) from SysHotKeyConfig where FuncId = '10047'").ToString()) > 0))
            {
                SQLiteHelper.ExecuteNonQuery_Base("insert into SysHotKeyConfig(FuncId,FuncName) values('10047','银联结算')");
            }

            base.UpgradePos(version);
        }

      


    }
}

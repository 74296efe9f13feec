/*
 * Adds hot-key function 10029 to SysHotKeyConfig in the base database unless a row with that
 * FuncId already exists.
 */
using MiraRen;
using System.Linq;
namespace BelleLin
{
    public class Upgrade_V11_2020033001 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {

            // A nonzero count means the hot key is already configured and nothing is written, so
            // repeated runs add at most one row.
            int sqlrecordcount = int.Parse(SQLiteHelper.ExecuteScalar_Base("Select count(1) from SysHotKeyConfig where FuncId = '10029'").ToString());
            if (!(sqlrecordcount > 0))
            {
                SQLiteHelper.ExecuteNonQuery_Base("insert into SysHotKeyConfig(FuncId,FuncName) values(10029,'凑整')");
            }
        }
    }
}

/*
 * Adds hot-key function 10035 to SysHotKeyConfig in the base database unless a row with that
 * FuncId already exists.
 */
using MiraRen;
using System.Linq;

namespace BelleLin
{
    public class Upgrade_V11_2019052301 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            int sqlrecordcount = int.Parse(SQLiteHelper.ExecuteScalar_Base("Select count(1) from SysHotKeyConfig where FuncId = '10035'").ToString());
            if (!(sqlrecordcount > 0))
            {
                // Only FuncId and FuncName are given, so every other column takes its declared
                // default or NULL.
                SQLiteHelper.ExecuteNonQuery_Base("insert into SysHotKeyConfig(FuncId,FuncName) values(10035,'商品预包装')");
            }
        }
    }
}

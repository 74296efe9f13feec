/*
 * Adds a SysHotKeyConfig row with FuncId '10044' when no row has that FuncId.
 */
using MiraRen;
using System.Linq;

namespace BelleLin.Base
{
    public class Upgrade_V20_2020082001 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {

            // int.Parse reads the count; a FuncId already present under any FuncName skips the
            // insert.
            var count = int.Parse(SQLiteHelper.ExecuteScalar_Base("Select count(1) from SysHotKeyConfig where FuncId = '10044'").ToString());
            if (count <= 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base("insert into SysHotKeyConfig(FuncId,FuncName) values('10044','商品排序')");
            }
        }
    }
}

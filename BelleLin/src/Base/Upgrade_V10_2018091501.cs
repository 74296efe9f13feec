/*
 * Renames a hotkey function in SysHotKeyConfig by updating every row whose FuncName matches the
 * old text, skipped when none match, then calls the base class's UpgradePos.
 */
using System;
using System.Linq;
using MiraRen;

namespace BelleLin.Base
{
    public class Upgrade_V10_2018091501 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            //功能名称【开单备注】改为【整单备注】 

            string sql = "select count(*) from SysHotKeyConfig where FuncName='开单备注' ";

            int count = Convert.ToInt32(SQLiteHelper.ExecuteScalar_Base(sql));
            // The count check only skips an update that would touch no rows.
            if (count > 0)
            {
                string strSyssettingId1 = @" update SysHotKeyConfig set FuncName='整单备注' where FuncName='开单备注' ; ";
                SQLiteHelper.ExecuteNonQuery_Base(strSyssettingId1);
            }

            base.UpgradePos(version);
        }
    }
}

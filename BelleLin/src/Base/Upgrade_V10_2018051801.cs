/*
 * Deletes the SysSetting row whose Name matches the literal, if one exists, then hands the same
 * version to the base upgrade.
 */
using MiraRen;
using System.Linq;
using System.Data.SQLite;

namespace BelleLin.Base
{
    public class Upgrade_V10_2018051801 : UpgradeHelperBase
    {
        //删除设置：收款小精灵exe名称
        public override void UpgradePos(string version)
        {
            // count(1) comes back as a boxed integer, so it is turned into text and parsed.
            int count = int.Parse((SQLiteHelper.ExecuteScalar_Base("select count(1) from SysSetting where Name ='收款小精灵exe名称'")).ToString());
            if (count > 0)
            { 
                // The delete removes every row with that Name, not just the first one.
                SQLiteHelper.ExecuteNonQuery_Base(@"
                    delete  from SysSetting where Name ='收款小精灵exe名称'");
            }
            base.UpgradePos(version);
        }
    }
}

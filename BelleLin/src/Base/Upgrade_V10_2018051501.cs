/*
 * Deletes the SysSetting rows with the given Name when any exist, then calls the base class's
 * UpgradePos; a second run finds no rows and skips the delete.
 */
using System.Linq;
using MiraRen;

namespace BelleLin.Base
{
    public class Upgrade_V10_2018051501 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            //删除收款小精灵SysSetting表的名称
            var sql = "select count(1) from SysSetting where Name ='收款小精灵exe名称'";
            var Exists = int.Parse(SQLiteHelper.ExecuteScalar_Base(sql).ToString()) > 0;
            if (Exists)
            {
                SQLiteHelper.ExecuteNonQuery_Base(@"
                    delete  from SysSetting where Name ='收款小精灵exe名称'");
            }


            base.UpgradePos(version);
        }
    }
}

/*
 * Creates the unique index ItemBranchIndex on ItemBranch(ItemId) in the base database when no
 * index of that name exists, then runs the base upgrade.
 */
using MiraRen;

namespace BelleLin
{
    public class Upgrade_V10_2017092202 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            //添加itembranch索引
            string strSql = "Select count(1) From sqlite_master where name='ItemBranchIndex' and type ='index'";
            var blnResult = int.Parse(SQLiteHelper.ExecuteScalar_Base(strSql).ToString()) > 0;
            if (!blnResult)
            {
                // Creating the index fails if two ItemBranch rows share an ItemId.
                SQLiteHelper.ExecuteNonQuery_Base(@"CREATE UNIQUE INDEX ItemBranchIndex ON ItemBranch (ItemId); ");
            }

            base.UpgradePos(version);
        }

    }

}

/*
 * Adds the Payment row with Id 'F' when no such row exists, then calls the base upgrade with the
 * same version.
 */
using MiraRen;
using System.Data.SQLite;

namespace BelleLin.Base
{
    internal class Upgrade_V10_2018091201  : UpgradeHelperBase
    {
        //插入付款方式数据
        public override void UpgradePos(string version)
        {
            int count = int.Parse((SQLiteHelper.ExecuteScalar_Base(" SELECT COUNT(1) FROM Payment WHERE Id = 'F' ")).ToString());
            if (!string.IsNullOrEmpty(count.ToString()) && count == 0)
            {
                // OrderNum is 226, and the flags are stored as quoted strings. Because of the
                // count check, running the upgrade again never adds a second 'F' row.
                SQLiteHelper.ExecuteNonQuery_Base("INSERT INTO Payment(Id,Name,Flag,Memo,IsShowNo,KeyName,PosFlag,OrderNum,OpenMoneyBox,RepeatFlag) VALUES('F','商联通','1','系统默认，不能删除','1','U','1',226,'1','0')");
            }
            base.UpgradePos(version);
        }
    }
}

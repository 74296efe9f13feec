/*
 * Changes the FuncName of the SysHotKeyConfig entry with FuncId '10021' from its old name to a new
 * one when the table exists, then runs the base upgrade step.
 */
using MiraRen;

namespace BelleLin.Base
{
    public class Upgrade_V20_2020071001 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            var customerNumber = string.Empty;

            var nber_list = @"pragma table_info('SysHotKeyConfig');";
           var  ds = SQLiteHelper.ExecuteDataSet_Base(nber_list);
            // table_info serves only as an existence test here; its column rows are never read.
            if (ds.Tables[0].Rows.Count > 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base(@"update  SysHotKeyConfig set FuncName='更多' where FuncName ='其他' and FuncId ='10021';");
            }
            base.UpgradePos(version);
        }
    }
}

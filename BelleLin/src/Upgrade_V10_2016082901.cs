/*
 * Adds the ssLeague_Branch_CreditLine_Manage setting with value 0 when it is absent, then calls
 * the base class's UpgradePos. After that, it adds a LeagueCreditLine column to Branch if that
 * column is missing.
 */
using System;
using System.Linq;
using MiraRen;
using System.Data;
namespace BelleLin
{
    public class Upgrade_V10_2016082901 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            var cnt = int.Parse(SQLiteHelper.ExecuteScalar_Base(string.Format(@" select count(*) from syssetting where Id='ssLeague_Branch_CreditLine_Manage' ")).ToString());
            if (!string.IsNullOrEmpty(cnt.ToString()) && cnt == 0)
            {
                var sql = "insert into Syssetting values('ssLeague_Branch_CreditLine_Manage','加盟商信用额度管理','0','1','0不启用1启用，默认0')";
                SQLiteHelper.ExecuteNonQuery_Base(sql);
            }
            // The base call sits between the two steps, so the Branch column is added only after
            // the base call returns. Moving this call changes what the base step sees.
            base.UpgradePos(version);

            var dataSet = SQLiteHelper.ExecuteDataSet_Base(@"pragma table_info('Branch');");
            if (dataSet.Tables[0].Rows.Count > 0)
            {
                //判断是否存在(Branch)LeagueCreditLine
                if (dataSet.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString() == "LeagueCreditLine") <= 0)
                {
                    var sql = "alter table Branch add column LeagueCreditLine numeric(14,2)";
                    SQLiteHelper.ExecuteNonQuery_Base(sql);
                }
            }
        }
    }
}

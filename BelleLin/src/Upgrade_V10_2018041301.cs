/*
 * Adds the same nullable DutyTime varchar(10) column to UserLog and ConvenienceServices in the
 * sale database. Each is added only when sqlite_master's stored SQL for that table does not
 * already mention DutyTime.
 */
using System.Linq;
using System.Data;

namespace BelleLin
{
    /// <summary>
    /// Retail 按天分表前结构调整
    /// </summary>
    public class Upgrade_V10_2018041301 : UpgradeHelperSale
    {
        public override void UpgradePos(string version)
        {
            DataTable vDataTable = new DataTable();

            // name= compares case-sensitively, so the check finds the table only when it is stored
            // as UserLog. Zero rows lead straight to the alter.
            vDataTable = MiraRen.SQLiteHelper.ExecuteDataSet_Sale("select * from sqlite_master where name='UserLog' and sql like '%DutyTime%';").Tables[0];
            if (vDataTable.Rows.Count == 0)
            {
                MiraRen.SQLiteHelper.ExecuteNonQuery_Sale("alter table UserLog add DutyTime varchar(10) null");
            }

            vDataTable = MiraRen.SQLiteHelper.ExecuteDataSet_Sale("select * from sqlite_master where name='ConvenienceServices' and sql like '%DutyTime%';").Tables[0];
            if (vDataTable.Rows.Count == 0)
            {
                MiraRen.SQLiteHelper.ExecuteNonQuery_Sale("alter table ConvenienceServices add DutyTime varchar(10) null");
            }
        }
    }
}

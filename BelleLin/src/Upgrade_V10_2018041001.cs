/*
 * Adds a nullable DutyTime varchar(10) column to five sale-database tables: Retail, VipRecharge,
 * VipCashFlow, VipSettle and SysLog. Each check reads the table's stored CREATE SQL from
 * sqlite_master. It alters only when that text lacks DutyTime, so a rerun skips tables already
 * changed.
 */
using System.Linq;
using System.Data;

namespace BelleLin
{
    /// <summary>
    /// Retail 按天分表前结构调整
    /// </summary>
    public class Upgrade_V10_2018041001 : UpgradeHelperSale
    {
        public override void UpgradePos(string version)
        {
            DataTable vDataTable = new DataTable();

            // The like test matches DutyTime anywhere in the SQL text, even inside another
            // column's name. An alter is appended to that text, which is how the check sees
            // columns added by earlier runs.
            vDataTable = MiraRen.SQLiteHelper.ExecuteDataSet_Sale("select * from sqlite_master where name='Retail' and sql like '%DutyTime%';").Tables[0];
            if (vDataTable.Rows.Count == 0)
            {
                // No default is given, so existing Retail rows read NULL for DutyTime.
                MiraRen.SQLiteHelper.ExecuteNonQuery_Sale("alter table Retail add DutyTime varchar(10) null");
            }

            vDataTable = MiraRen.SQLiteHelper.ExecuteDataSet_Sale("select * from sqlite_master where name='VipRecharge' and sql like '%DutyTime%';").Tables[0];
            if (vDataTable.Rows.Count == 0)
            {
                MiraRen.SQLiteHelper.ExecuteNonQuery_Sale("alter table VipRecharge add DutyTime varchar(10) null");
            }

            vDataTable = MiraRen.SQLiteHelper.ExecuteDataSet_Sale("select * from sqlite_master where name='VipCashFlow' and sql like '%DutyTime%';").Tables[0];
            if (vDataTable.Rows.Count == 0)
            {
                MiraRen.SQLiteHelper.ExecuteNonQuery_Sale("alter table VipCashFlow add DutyTime varchar(10) null");
            }

            vDataTable = MiraRen.SQLiteHelper.ExecuteDataSet_Sale("select * from sqlite_master where name='VipSettle' and sql like '%DutyTime%';").Tables[0];
            if (vDataTable.Rows.Count == 0)
            {
                MiraRen.SQLiteHelper.ExecuteNonQuery_Sale("alter table VipSettle add DutyTime varchar(10) null");
            }

            vDataTable = MiraRen.SQLiteHelper.ExecuteDataSet_Sale("select * from sqlite_master where name='SysLog' and sql like '%DutyTime%';").Tables[0];
            if (vDataTable.Rows.Count == 0)
            {
                MiraRen.SQLiteHelper.ExecuteNonQuery_Sale("alter table SysLog add DutyTime varchar(10) null");
            }
        }
    }
}

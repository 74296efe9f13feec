/*
 * Adds DutyTime and DutyTimeFlag columns to the Branch table of the base database, checking each
 * one separately against the table's stored CREATE text.
 */
using MiraRen;
using System.Linq;

namespace BelleLin
{
    public class Upgrade_V10_2018041002 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            // The test searches Branch's schema text in sqlite_master for the substring, which
            // LIKE matches without regard to ASCII case.
            if (SQLiteHelper.ExecuteDataSet_Base("select * from sqlite_master where name='Branch' and sql like '%DutyTime%';").Tables[0].Rows.Count == 0)
            {
                SQLiteHelper.ExecuteNonQuery_Base("alter table Branch add DutyTime varchar(10) null");
            }
            if (SQLiteHelper.ExecuteDataSet_Base("select * from sqlite_master where name='Branch' and sql like '%DutyTimeFlag%';").Tables[0].Rows.Count == 0)
            {
                // SQLite accepts an added NOT NULL column only when it has a non-null default, and
                // that default of 0 also fills every existing row.
                SQLiteHelper.ExecuteNonQuery_Base("alter table Branch add DutyTimeFlag default 0 not null");
            }
        }
    }
}

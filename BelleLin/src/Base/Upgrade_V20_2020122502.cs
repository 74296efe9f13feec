/*
 * Adds a UseTicketFlag column to Promotion when the table exists without it, then calls the base
 * upgrade.
 */
using MiraRen;
using System;
using System.Linq;

namespace BelleLin.Base
{
    public class Upgrade_V20_2020122502 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            var ds = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('Promotion');");
            if (ds.Tables[0].Rows.Count > 0)
            {
                if (!(ds.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "UseTicketFlag".ToLower()) > 0))
                {
                    // SQLite lets a not null column be added only with a non-null default, so all
                    // existing Promotion rows read '1' for UseTicketFlag.
                    SQLiteHelper.ExecuteNonQuery_Base("alter table Promotion add column UseTicketFlag char(1) not null default('1');");
                }
            }
            base.UpgradePos(version);
        }
    }
}

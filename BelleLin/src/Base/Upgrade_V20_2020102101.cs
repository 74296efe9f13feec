using MiraRen;
using System;
using System.Linq;

namespace BelleLin.Base
{
    public class Upgrade_V20_2020102101 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            var ds = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('Vip');");
            if (ds.Tables[0].Rows.Count > 0)
            {
                // The lower-case comparison treats any existing casing of CashPledge as present.
                if (!(ds.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "CashPledge".ToLower()) > 0))
                {
                    SQLiteHelper.ExecuteNonQuery_Base("alter table Vip add column CashPledge  numeric(12,2);");
                }
            }
            base.UpgradePos(version);
        }
    }
}

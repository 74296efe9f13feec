using MiraRen;
using System;
using System.Linq;

namespace BelleLin.Base
{
    public class Upgrade_V20_2020102001 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            var ds = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('Item');");
            if (ds.Tables[0].Rows.Count > 0)
            {
                // Memo is added only when it is absent, so repeated upgrades do not fail on a
                // duplicate column.
                if (!(ds.Tables[0].Rows.Cast<System.Data.DataRow>().Count(t => t["name"].ToString().ToLower() == "Memo".ToLower()) > 0))
                {
                    SQLiteHelper.ExecuteNonQuery_Base("alter table Item add column Memo varchar(200);");
                }
            }
            base.UpgradePos(version);
        }
    }
}

/*
 * Adds ServiceType varchar(2) NOT NULL default '1' to ServiceItems when that table exists without
 * it, then calls the base upgrade.
 */
using MiraRen;
using System;
using System.Linq;
using System.Data;
using System.Data.SQLite;

namespace BelleLin.Base
{
    /// <summary>
    /// 服务机芯
    /// </summary>
    public class Upgrade_V10_2019040101 : UpgradeHelperBase
    {
        public override void UpgradePos(string version)
        {
            string isHave = string.Empty;
            DataSet ds = SQLiteHelper.ExecuteDataSet_Base("pragma table_info('ServiceItems');");
            if (ds.Tables[0].Rows.Count > 0)
            {
                if (ds.Tables[0].Rows.Cast<DataRow>().Count(t => t["name"].ToString().ToLower() == "ServiceType".ToLower()) <= 0)
                {
                    // Existing service rows read ServiceType as '1'; without the default, SQLite
                    // would reject an added NOT NULL column.
                    SQLiteHelper.ExecuteNonQuery_Base(" alter table ServiceItems add column ServiceType varchar(2) not null default('1'); ");
                }
            }
            base.UpgradePos(version);
        }
    }
}
